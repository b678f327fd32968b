namespace ProjArrow.character
{
    /// <summary>
    /// Teams and the states CharUpdate moves: 0 on the ground, 1 in the air (a juggled character
    /// is airborne).
    /// </summary>
    public class Characters
    {
        public const int FRIENDLY_TEAM = 0;
        public const int ENEMY_TEAM = 1;

        public const int STATE_ON_GROUND = 0;
        public const int STATE_JUGGLING = 1;
    }

    /// <summary>
    /// The state of a character lying in its "dying" animation, which CharDraw shadows and
    /// CharUpdate leaves where it lies.
    /// </summary>
    public enum CHAR_STATE
    {
        DEAD = 2
    }

    /// <summary>
    /// Triggers CharDraw handles (part idx - 1000): the hanged character's rope and a holder's arm
    /// positions. 0-19 are the effects CharTrigs fires.
    /// </summary>
    public enum PART_TRIG
    {
        END_ANIM_LOOP_ONCE = 20,
        ARM_BODY,
        ARM_POS_TOP,
        ARM_POS_BOTTOM,
        ARM_POS_GRABBED
    }

    /// <summary>
    /// The facing CharDraw and CharTrigs take: 1 - Character.face, so parts are drawn as they
    /// are for a character facing right and mirrored for one facing left.
    /// </summary>
    public enum PART_FACE
    {
        RIGHT = 0,
        LEFT = 1
    }

    /// <summary>
    /// A part's flip: POSITIVE draws it as the character faces, NEGATIVE mirrored.
    /// </summary>
    public enum PART_FLIP
    {
        POSITIVE = 0,
        NEGATIVE = 1
    }

    /// <summary>
    /// The rope's cells on texture sheet 1; HANG3 must follow HANG2.
    /// </summary>
    public enum PROJ_TEX
    {
        HANG = 37,
        HANG2,
        HANG3,
        HANG_END
    }
}
