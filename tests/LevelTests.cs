/*
 * Drives a real level frame by frame to check enemies, blasts, each hero's power and particles.
 * Each test gets a fresh level from the shared fixture, puts still enemies where it wants them,
 * fires blasts right onto them through PlayerBlastManager and steps the level with fixed frame
 * lengths; a zero-second frame resolves overlaps without moving anything.
 */
using System.Linq;
using KraataAttack;
using Microsoft.Xna.Framework;
using Particles;
using Xunit;

namespace Tests {
    /// <summary>
    /// Shares one GameFixture, and so one Game1, with ProgressionTests; xUnit runs a collection's
    /// tests one at a time, so the static managers are never touched by two tests at once.
    /// </summary>
    [Collection("Game")]
    public class LevelTests {
        private readonly GameFixture fixture;
        private readonly LevelGameState level;

        public LevelTests(GameFixture fixture) {
            this.fixture = fixture;
            // xUnit builds the class anew for every test, so each test starts its own level.
            level = fixture.StartLevel();
        }

        private EnemyGameObject Spawn(EnemyGameObject enemy, Vector2 position) {
            enemy.Position = position;
            level.Enemies.Add(enemy);
            return enemy;
        }

        /// <summary>
        /// Speed 0 keeps it where placed, so later frames neither move it off a blast nor carry it
        /// past the bottom.
        /// </summary>
        private KraataGameObject Kraata(float x, float y) {
            KraataGameObject kraata = (KraataGameObject)Spawn(new KraataGameObject(fixture.Game, level), new Vector2(x, y));
            kraata.Speed = 0;
            return kraata;
        }

        /// <summary>
        /// What Space does in a level: the hero's own blast, added where the player fires it.
        /// </summary>
        private PlayerBlastGameObject Fire(PlayerCharacter character, Vector2 position) {
            // Character is set before GetBlast, since the blast kind follows the hero.
            level.player.Character = character;
            PlayerBlastGameObject blast = level.player.GetBlast();
            Assert.True(PlayerBlastManager.AddBlast(blast, position));
            return blast;
        }

        /// <summary>
        /// frames repeats the step: Play(0.1f, 9) advances 0.9 s.
        /// </summary>
        private void Play(float seconds, int frames = 1) {
            for (int i = 0; i < frames; i++) {
                level.Update(GameFixture.Frame(seconds));
            }
        }

        [Fact]
        public void EnemyPastTheBottomHurtsTheHeroAndIsNoKill() {
            // Its box top is Bottom + 100 less half the sprite height, so it counts as past the
            // bottom for any sprite under 200 pixels tall.
            KraataGameObject kraata = Kraata(500, level.Bounds.Bottom + 100);
            Play(0);

            Assert.Equal(100 - kraata.Damage, level.player.Health);
            Assert.DoesNotContain(kraata, level.Enemies);
            Assert.Equal(0, level.EnemiesKilled);
        }

        [Fact]
        public void BlastKillsKraataCountsItScoresAndSplats() {
            KraataGameObject kraata = Kraata(500, 300);
            // The blast sits on the kraata, so a zero-second frame is enough for the hit.
            Fire(PlayerCharacter.NULL, kraata.Position);
            Play(0);

            Assert.False(kraata.Active);
            Assert.Equal(1, level.EnemiesKilled);
            Assert.True(ScoreManager.Score > 0);
            Assert.InRange(level.Splat.LiveParticleCount, 10, 20);
            // Six 0.05 s frames, 0.3 s in all, are expected to outlast every splat particle.
            Play(0.05f, 6);
            Assert.Equal(0, level.Splat.LiveParticleCount);
        }

        [Fact]
        public void SoundFromBeyondTheScreenEdgePlays() {
            SoundManager.PlaySound(SoundManager.Shoot, new Vector2(-100, 300));
            SoundManager.PlaySound(SoundManager.Shoot, new Vector2(1400, 300));
        }

        [Fact]
        public void PlayerBlastsAreCapped() {
            // Of ten tries, some must be taken and some refused; nothing updates the blasts, so
            // none turns inactive in between.
            int taken = Enumerable.Range(0, 10).Count(i => PlayerBlastManager.AddBlast(level.player.GetBlast(), new Vector2(500, 400)));
            Assert.InRange(taken, 1, 9);

            // AddBlast drops inactive blasts before counting, so this frees room for one more.
            foreach (PlayerBlastGameObject blast in PlayerBlastManager.Blasts) {
                blast.Active = false;
            }
            Assert.True(PlayerBlastManager.AddBlast(level.player.GetBlast(), new Vector2(500, 400)));
        }

        [Fact]
        public void TahuFireballHitsEnemiesWithin128() {
            // near is 100 from the hit, far 140: either side of 128.
            KraataGameObject hit = Kraata(500, 300), near = Kraata(600, 300), far = Kraata(640, 300);
            Fire(PlayerCharacter.TAHU, hit.Position);
            Play(0);

            Assert.False(hit.Active);
            Assert.False(near.Active);
            Assert.True(far.Active);
        }

        [Fact]
        public void OnuaChargeStopsThenHitsEnemiesWithin192AfterOneSecond() {
            // near is 180 from the hit, far 200: either side of 192.
            KraataGameObject hit = Kraata(500, 300), near = Kraata(680, 300), far = Kraata(700, 300);
            PlayerBlastGameObject blast = Fire(PlayerCharacter.ONUA, hit.Position);
            Play(0);
            Vector2 stoppedAt = blast.Position;

            // 0.9 s in, the first target is down and the charge has neither moved nor struck its
            // area; two more frames take it past one second.
            Play(0.1f, 9);
            Assert.False(hit.Active);
            Assert.Equal(stoppedAt, blast.Position);
            Assert.True(near.Active);

            Play(0.1f, 2);
            Assert.False(near.Active);
            Assert.True(far.Active);
            Assert.DoesNotContain(blast, PlayerBlastManager.Blasts);
        }

        [Fact]
        public void PohatuRockRollsThroughEnemies() {
            // second sits 70 pixels above first; the rock has 0.2 s to reach it and must still be
            // active after both hits.
            KraataGameObject first = Kraata(500, 400), second = Kraata(500, 330);
            PlayerBlastGameObject blast = Fire(PlayerCharacter.POHATU, first.Position);
            Play(0.02f, 10);

            Assert.False(first.Active);
            Assert.False(second.Active);
            Assert.True(blast.Active);
        }

        [Fact]
        public void GaliWaterHealsFiveOnOneHitIn15() {
            level.player.Health = 50;
            // Fires until health moves; at 1 in 15 per hit, 1000 shots all missing has a chance of
            // about e to the minus 69.
            for (int i = 0; i < 1000 && level.player.Health == 50; i++) {
                Fire(PlayerCharacter.GALI, Kraata(500, 300).Position);
                Play(0);
            }
            Assert.Equal(55, level.player.Health);
        }

        [Fact]
        public void LewaTornadoFollowsTheHeroAsItRises() {
            // Fired 124 above the hero, who then moves 200 to the right before four 0.05 s frames.
            PlayerBlastGameObject blast = Fire(PlayerCharacter.LEWA, level.player.Position + new Vector2(0, -124));
            Vector2 start = blast.Position;
            level.player.Position.X += 200;
            Play(0.05f, 4);

            Assert.True(blast.Position.Y < start.Y);
            Assert.True(blast.Position.X > start.X);
        }

        [Fact]
        public void KopakaIceFreezesAndStopsRahkshiFire() {
            EnemyGameObject rahkshi = Spawn(new RahkshiGameObject(fixture.Game, level), new Vector2(500, 300));
            Fire(PlayerCharacter.KOPAKA, rahkshi.Position);
            Play(0);

            Assert.Equal(0, rahkshi.Speed);
            for (int i = 0; i < 30; i++) {
                rahkshi.Update(0.1f);
            }
            Assert.Equal(300, rahkshi.Position.Y);
            Assert.Empty(RahkshiBlastGameObject.Blasts);
        }

        [Fact]
        public void ExplosionParticleSlowsToRestAtTheEndOfItsLife() {
            ExplosionProbe explosion = new ExplosionProbe(fixture.Game);
            explosion.Initialize();
            Particle p = explosion.Start();
            Assert.True(p.velocity.Length() >= 20);

            for (int i = 0; i < 10; i++) {
                p.Update(p.lifeTime / 10);
            }
            Assert.True(p.velocity.Length() < 1);
        }

        /// <summary>
        /// Reaches the protected InitializeParticle for a particle outside the pool; the null
        /// SpriteBatch goes unused, as Draw is never called here.
        /// </summary>
        private class ExplosionProbe : ExplosionParticleSystem {
            public ExplosionProbe(Game game) : base(game, 1, "Sprites\\explosion", null) { }

            public Particle Start() {
                Particle p = new Particle();
                InitializeParticle(p, Vector2.Zero);
                return p;
            }
        }
    }
}
