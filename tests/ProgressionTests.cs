/*
 * Plays through the game's larger steps: a cleared level into a boss fight and back, a boss's
 * sting timing, losing lives to game over, and the high-score table. Frames of 3 s let waits such
 * as the level's opening tip run out, and zero-second frames resolve hits in place.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KraataAttack;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests {
    [Collection("Game")]
    public class ProgressionTests {
        private readonly GameFixture fixture;

        public ProgressionTests(GameFixture fixture) {
            this.fixture = fixture;
        }

        [Fact]
        public void ClearedLevelLeadsToBossWhoseDefeatScores5000AndANewLevel() {
            LevelGameState level = fixture.StartLevel();
            KraataGameObject kraata = new KraataGameObject(fixture.Game, level);
            kraata.Position = new Vector2(500, 300);
            level.Enemies.Add(kraata);
            // One kill short of the target, so killing this kraata clears the level.
            level.EnemiesKilled = level.EnemiesToKill - 1;
            PlayerBlastManager.AddBlast(level.player.GetBlast(), kraata.Position);
            level.Update(GameFixture.Frame(0));
            level.Update(GameFixture.Frame(3));

            BossLevelGameState fight = Assert.IsType<BossLevelGameState>(GameState.CurrentState);
            // The boss fight keeps the hero chosen for the level.
            Assert.Equal(level.Character, fight.player.Character);
            fight.Update(GameFixture.Frame(3));
            fight.Update(GameFixture.Frame(0));
            EnemyGameObject boss = fight.Enemies.Single();
            // Health 1 lets one plain blast finish the boss.
            boss.Health = 1;
            fight.Update(GameFixture.Frame(0));
            // Taken just before the killing shot, so the difference measures only the boss's
            // reward.
            int score = ScoreManager.Score;
            PlayerBlastManager.AddBlast(fight.player.GetBlast(), boss.Position);
            fight.Update(GameFixture.Frame(0));
            Assert.False(boss.Active);
            fight.Update(GameFixture.Frame(3));

            Assert.Equal(score + 5000, ScoreManager.Score);
            Assert.IsType<LevelGameState>(GameState.CurrentState);
        }

        [Fact]
        public void NuijagaStingsHalfASecondApartAtTopDifficulty() {
            LevelGameState level = fixture.StartLevel();
            // Top difficulty applies only while the boss is built, then is reset so it doesn't
            // carry into other tests.
            DifficultyManager.Difficulty = 15;
            NuijagaBossEnemy boss = new NuijagaBossEnemy(fixture.Game, level);
            DifficultyManager.Difficulty = 0;
            boss.Position = new Vector2(640, 200);

            List<float> stings = new List<float>();
            // Steps of 0.01 s, up to 15 s, with the hero kept under the boss; each loss of health
            // records its time, until two are seen.
            for (int i = 1; i <= 1500 && stings.Count < 2; i++) {
                level.player.Position.X = boss.Position.X;
                int health = level.player.Health;
                boss.Update(0.01f);
                if (level.player.Health < health) {
                    stings.Add(i * 0.01f);
                }
            }
            // The 0.3 s hold after a sting, then the 0.2 s sting interval.
            Assert.Equal(0.5f, stings[1] - stings[0], 1);
        }

        [Fact]
        public void EachDeathCostsALifeAndTheLastSavesARankingScore() {
            LevelGameState level = fixture.StartLevel();
            // With two lives the first death leaves one and starts a new level; the second death
            // ends the game.
            ScoreManager.Lives = 2;
            level.player.Health = 0;
            level.Update(GameFixture.Frame(3));
            level = Assert.IsType<LevelGameState>(GameState.CurrentState);
            Assert.Equal(1, ScoreManager.Lives);

            level.Update(GameFixture.Frame(3));
            // High enough to rank, so game over would ask for a name.
            ScoreManager.Score = 999999;
            level.player.Health = 0;
            level.Update(GameFixture.Frame(3));
            Assert.IsType<GameOverGameState>(GameState.CurrentState);

            Assert.True(ScoreManager.ScoreRanks(ScoreManager.Score));
            ScoreManager.AddHighScore("ACE", ScoreManager.Score);
            Assert.Equal("ACE", ScoreManager.GetHiScoreTable().First().Name);
            // The table is saved as XML to highscore.score in the fixture's temporary working
            // folder.
            Assert.Contains("<Name>ACE</Name>", File.ReadAllText("highscore.score"));
        }

        [Fact]
        public void TableKeepsTheBestTenAndAFullTableTakesOnlyAboveItsLowest() {
            for (int i = 0; i < 12; i++) {
                // Twelve scores from 100000 to 111000, 1000 apart; a ten-row table has to lose at
                // least the two lowest.
                ScoreManager.AddHighScore("P" + i, 100000 + i * 1000);
            }
            int[] scores = ScoreManager.GetHiScoreTable().Select(s => s.Score).ToArray();

            Assert.Equal(10, scores.Length);
            Assert.Equal(scores.OrderByDescending(s => s), scores);
            Assert.Contains(111000, scores);
            Assert.DoesNotContain(101000, scores);
            // The lowest kept score doesn't rank but one point more does, so a tie with the bottom
            // row is refused.
            Assert.False(ScoreManager.ScoreRanks(scores.Min()));
            Assert.True(ScoreManager.ScoreRanks(scores.Min() + 1));
        }
    }
}
