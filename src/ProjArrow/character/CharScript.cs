using System;
using xCharEdit.Character;

namespace ProjArrow.character
{
    /// <summary>
    /// Runs the script lines of a character's keyframes.
    /// On entering a key (DoScript):
    ///   setanim name  goes on to that animation (how an animation that ends hands on)
    ///   float, unfloat  the floating that caps an air attack's fall
    ///   uncharge  drops the charge
    ///   hang  hangs the held character on the rope (a grab's execution)
    ///   kill  ends a hanged character and credits its killer
    /// Every frame while a key plays (UpdateGotos):
    ///   on attack name, on strong name  switch to that animation when the key is pressed
    ///   charge  while attack is held (keyHoldX) the key waits and the next strong hit charges
    /// </summary>
    public class CharScript
    {
        private const float MAX_CHARGE = 1;

        public void DoScript(Character c, KeyFrame key)
        {
            foreach (string line in key.script)
            {
                string[] w = Words(line);
                switch (w[0])
                {
                    case "setanim":
                        c.anim.SetAnimation(w[1]);
                        break;
                    case "float":
                        c.update.Float();
                        break;
                    case "unfloat":
                        c.update.Unfloat();
                        break;
                    case "uncharge":
                        c.update.chargeVal = 0;
                        break;
                    case "hang":
                        if (c.update.grabbing > -1)
                        {
                            Character held = CharMgr.character[c.update.grabbing];
                            c.update.grabbing = -1;
                            held.update.grabbedBy = -1;
                            held.update.HangMe();
                        }
                        break;
                    case "kill":
                        if (c.lastHitBy > -1)
                            CharMgr.character[c.lastHitBy].kills++;
                        c.exists = false;
                        break;
                }
            }
        }

        public void UpdateGotos(Character c, CharKeys keys)
        {
            foreach (string line in c.anim.GetKeyFrame().script)
            {
                string[] w = Words(line);
                switch (w[0])
                {
                    case "on":
                        if ((w[1] == "attack" && keys.keyAttack) || (w[1] == "strong" && keys.keyStrong))
                        {
                            c.anim.SetAnimation(w[2]);
                            return;
                        }
                        break;
                    case "charge":
                        if (keys.keyHoldX)
                        {
                            c.update.chargeVal = Math.Min(c.update.chargeVal + Game1.frameTime, MAX_CHARGE);
                            c.anim.frame = 0;
                        }
                        break;
                }
            }
        }

        private static string[] Words(string line)
        {
            return line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
