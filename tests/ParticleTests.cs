using System.Linq;
using Microsoft.Xna.Framework;
using ProjArrow.character;
using ProjArrow.monsters;
using ProjArrow.monsters.monster;
using ProjArrow.particles;
using ProjArrow.particles.particles.hit;
using Xunit;

namespace ProjArrow.Tests
{
    [Collection("game")]
    public class ParticleTests
    {
        /// <summary>
        /// Every test starts from a reset game on a flat map.
        /// </summary>
        public ParticleTests(GameFixture fixture)
        {
            Play.Reset();
            Play.FlatMap();
        }

        [Fact]
        public void AFullPoolRefusesAndASpentParticleFreesItsSlot()
        {
            ParticleManager pMan = Game1.pMan;
            // AddParticle returns the slot it used, filling from 0 in order, and -1 once every
            // slot is taken.
            for (int i = 0; i < pMan.particle.Length; i++)
                Assert.Equal(i, pMan.AddParticle(PType.DUST, new Vector2(500, 500), Vector2.Zero, 1, 0));
            Assert.Equal(-1, pMan.AddParticle(PType.DUST, new Vector2(500, 500), Vector2.Zero, 1, 0));
            // Dust lives at most a second.
            Play.Run(1.05f);
            // A spent particle frees its slot and the lowest free slot is reused first.
            Assert.Equal(0, pMan.AddParticle(PType.DUST, new Vector2(500, 500), Vector2.Zero, 1, 0));
        }

        [Fact]
        public void AProjectileInRangeHurtsACandyOnceAndIsSpent()
        {
            Character player = Play.Spawn(MonsterCatalog.ARROWHEAD, 1000, 1, Characters.FRIENDLY_TEAM);
            Character candy = Play.Spawn(MonsterCatalog.GUARD, 1100, 0, Characters.ENEMY_TEAM);
            Game1.pMan.AddParticle(PType.PROJECTILE, new Vector2(1050, 1130), new Vector2(0.6f, 0.6f), 0, 0, Projectile.PROJ_CHERRY_CLAW_UP, player.ID);
            // A second projectile 700 units left of the candy, far from anything.
            int miss = Game1.pMan.AddParticle(PType.PROJECTILE, new Vector2(400, 1130), new Vector2(0.6f, 0.6f), 0, 0, Projectile.PROJ_CHERRY_CLAW_UP, player.ID);
            Play.Run(Play.DT);
            // The hit lands on the first frame; hp still 15 after 0.2 s shows it counted once.
            Assert.Equal(15, candy.hp);
            Assert.Equal(1, Play.Count(PType.PROJECTILE));
            // Only the projectile that hit is spent at once; the miss lives on until it expires.
            Assert.True(Game1.pMan.particle[miss].exists);
            Play.Run(0.2f);
            Assert.Equal(15, candy.hp);
            Assert.Equal(0, Play.Count(PType.PROJECTILE));
        }

        [Fact]
        public void EachArcKindBurstsIntoItsParticlesAlongItsDirection()
        {
            var kinds = new (int kind, int[] types)[]
            {
                (Monster.BLOOD_RED, new[] { PType.SPURT }),
                (Monster.BLOOD_DUST, new[] { PType.DUST }),
                (Monster.BLOOD_SPARKS, new[] { PType.SPARK }),
                (Monster.BLOOD_DUST_QUIET, new[] { PType.DUST }),
                (Monster.BLOOD_HERO, new[] { PType.SPURT, PType.SPARK }),
                (Monster.BLOOD_SWOOSH, new[] { PType.WOOSH }),
                (PType.HIT_SPARKLE_2, new[] { PType.SPARK }),
            };
            foreach (var (kind, types) in kinds)
            {
                // A fresh manager per kind, so only this arc's particles are counted.
                Game1.pMan = new ParticleManager();
                HitManager.AddArc(new Vector2(1000, 1000), new Vector2(-1, 1), 0, 4, kind, 5);
                Game1.pMan.Update();
                Particle[] made = Game1.pMan.particle.Where(p => p.exists).ToArray();
                Assert.NotEmpty(made);
                // Each kind makes exactly its listed types and no others; HIT_SPARKLE_2 is a
                // particle type used as an arc kind.
                Assert.Equal(types.OrderBy(t => t), made.Select(p => p.type).Distinct().OrderBy(t => t));
                // The arc went left.
                Assert.True(made.Average(p => p.traj.X) < 0, "kind " + kind);
            }
        }
    }
}
