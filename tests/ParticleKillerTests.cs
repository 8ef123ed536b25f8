using PRIREREN.Host;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRIREREN.Tests
{
    public class ParticleKillerTests
    {
        [Fact]
        public void ParticleObjectIsGoneOnceItsParticlesHaveLived()
        {
            Game game = new Game(new[]
            {
                new SceneSpec("Sparks",
                    new ObjectSpec("Sparks",
                        new ComponentSpec("ParticleEmitter", ("maxEnergy", 1f), ("emit", false)),
                        new ComponentSpec("Particle_killer"))),
            });
            game.Start();
            Assert.Empty(game.Notes);

            game.Run("frames 30");
            Assert.NotNull(game.Find("Sparks"));
            Assert.True(game.Find("Sparks").GetComponent<UnityEngine.ParticleEmitter>().emit);

            game.Run("frames 1");
            Assert.Null(game.Find("Sparks"));
        }
    }
}
