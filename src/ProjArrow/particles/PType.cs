using ProjArrow.particles.particles;
using ProjArrow.particles.particles.debris;
using ProjArrow.particles.particles.gore;
using ProjArrow.particles.particles.hit;

namespace ProjArrow.particles
{
    /// <summary>
    /// The one particle catalog: a type id is an index into catalog. Callers also name ids by
    /// number (4, 10, 14, 15, 16, 17).
    /// </summary>
    public class PType
    {
        public const int HIT = 0;
        public const int WOOSH = 1;
        public const int DUST = 2;
        public const int SPARK = 3;
        public const int PROJECTILE = 5;
        public const int PIECE = 6;
        public const int GLOW_PIECE = 7;
        public const int SPURT = 9;

        /// <summary>
        /// The arc kind of a blocked hit, beside the Monster.BLOOD_ codes (0-5).
        /// </summary>
        public const int HIT_SPARKLE_2 = 6;

        public static readonly BaseParticle[] catalog =
        {
            new Hit(),           // 0  HitManager's arcs
            new Woosh(),         // 1
            new Dust(),          // 2  landing dust, dirt
            new Spark(),         // 3
            new BoneDust(),      // 4
            new Projectile(),    // 5  attack triggers
            new Piece(),         // 6  a shattered candy
            new GlowPiece(),     // 7
            null,
            new Spurt(),         // 9
            new DustFarm(),      // 10 ground pound
            null,
            null,
            null,
            new Hadouball(),     // 14
            new Hadouwhiff(),    // 15
            new MenuPiece(),     // 16 the titles' bursts
            new MenuGlowPiece()  // 17
        };
    }

    /// <summary>
    /// The two drawing passes: BACK blends as colours are, FRONT adds light (SpriteTools).
    /// </summary>
    public enum PARTICLE_DRAW
    {
        BACK = 0,
        FRONT = 1
    }
}
