using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ProjArrow.character.ai;
using ProjArrow.map;
using ProjArrow.monsters;
using ProjArrow.monsters.monster;

namespace ProjArrow.character
{
    /// <summary>
    /// One fighter: a player (keyIdx 0-3, its pad; 3 is also the keyboard) or a monster whose
    /// CharAI writes its keys. face 0 is left, 1 right.
    /// </summary>
    public class Character
    {
        /// <summary>
        /// Upward speed of a jump; gravity (CharUpdate) is 2000, so a jump rises about 300.
        /// </summary>
        private const float JUMP_SPEED = 1100;

        public int ID;
        public bool exists;
        public Vector2 loc;
        public Vector2 traj;
        public int face;
        public int state;
        public int team;
        public float hp;
        public float poise;
        public float maxPoise;
        public int keyIdx = -1;
        public int monsterIdx;
        public int lastHitBy = -1;
        public int kills;
        public float tauntFrame;
        public float dyingFrame;
        public int platform = -1;
        public bool ethereal;

        public CharKeys keys;
        public CharAnim anim;
        public CharUpdate update;
        public CharDraw draw;
        public CharTrigs trigs;
        public CharScript script;
        public CharRects rects;
        public CharAI ai;

        public Character(int ID)
        {
            this.ID = ID;
            keys = new CharKeys(this);
            anim = new CharAnim(this);
            update = new CharUpdate(this);
            draw = new CharDraw(this);
            trigs = new CharTrigs();
            script = new CharScript();
            rects = new CharRects(this);
            ai = new CharAI(this);
        }

        /// <summary>
        /// Brings the slot to life as a monster of the catalog, falling from loc. hp, poise and
        /// the AI come from the catalog entry (ai -1 is none).
        /// </summary>
        public void Init(int monsterIdx, Vector2 loc, int face, int keyIdx, int team)
        {
            Monster m = MonsterCatalog.monster[monsterIdx];
            this.monsterIdx = monsterIdx;
            this.loc = loc;
            this.face = face;
            this.keyIdx = keyIdx;
            this.team = team;
            traj = Vector2.Zero;
            hp = m.maxhp;
            maxPoise = m.maxPoise;
            poise = maxPoise;
            lastHitBy = -1;
            kills = 0;
            dyingFrame = 0;
            ethereal = false;
            tauntFrame = Rand.GetRandomFloat(1, 10);
            update.Clear();
            update.chargeVal = 0;
            keys.Clear();
            ai.Init(m.ai);
            exists = true;
            state = Characters.STATE_JUGGLING;
            anim.SetAnimation("fly", true);
        }

        public void JoyJump()
        {
            traj.Y = -JUMP_SPEED;
            state = Characters.STATE_JUGGLING;
        }

        /// <summary>
        /// Input (the pad or keyboard, else the AI), the keys a room change forces, the
        /// animation, then the simulation.
        /// </summary>
        public void Update()
        {
            if (keyIdx > -1)
                keys.Update(GamePad.GetState((PlayerIndex)keyIdx));
            else
                ai.Update();
            if (MapMgr.transMgr.GetMoveRight(this))
                keys.keyRightRun = true;
            if (MapMgr.transMgr.GetMoveLeft(this))
                keys.keyLeftRun = true;
            anim.Update(Game1.frameTime);
            update.Update(Game1.frameTime);
            // Unless airborne, lying in "dying" is the dead state and any other animation stands.
            if (state != Characters.STATE_JUGGLING)
                state = anim.animName == "dying" ? (int)CHAR_STATE.DEAD : Characters.STATE_ON_GROUND;
        }

        public void Draw()
        {
            draw.Draw(ScrollManager.GetScreenLoc(loc), ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * MonsterCatalog.monster[monsterIdx].scale);
        }
    }
}
