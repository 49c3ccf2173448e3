/*
 * Runs xUnit checks on game startup, the Timer helper and difficulty weighting, sharing one
 * GameFixture through the "Game" collection. The title test swaps GameState.CurrentState for a
 * subclass that can read the screen's protected page state.
 */
using System.Linq;
using KraataAttack;
using Xunit;

namespace Tests {
    [Collection("Game")]
    public class StartTests {
        private readonly GameFixture fixture;

        public StartTests(GameFixture fixture) {
            this.fixture = fixture;
        }

        /// <summary>
        /// Subclassing is the only way here to reach the protected currentState field.
        /// </summary>
        private class TitleProbe : TitleScreenGameState {
            public TitleProbe(Microsoft.Xna.Framework.Game game) : base(game) { }
            public string Page { get { return currentState.ToString(); } }
        }

        [Fact]
        public void StartShowsTitleWhosePagesCycleToHighScore() {
            Assert.IsType<TitleScreenGameState>(fixture.StartState);

            GameState.CurrentState = new TitleProbe(fixture.Game);
            TitleProbe title = (TitleProbe)GameState.CurrentState;
            // One 7-second frame is expected to carry the title screen past its earlier pages onto
            // HIGHSCORE.
            title.Update(GameFixture.Frame(7f));
            title.Draw(GameFixture.Frame(0f));

            Assert.Equal("HIGHSCORE", title.Page);
        }

        [Fact]
        public void TimerRules() {
            Timer stopped = new Timer(1f);
            // While stopped, Update leaves CurrentTime at 0, and IsComplete stays false even with
            // zero time remaining.
            stopped.Started = false;
            stopped.Update(2f);
            Assert.Equal(0f, stopped.CurrentTime);
            stopped.TimeRemaining = 0;
            Assert.False(stopped.IsComplete);

            Timer timer = new Timer(1f);
            timer.Update(0.5f);
            Assert.False(timer.IsComplete);
            timer.Update(0.5f);
            Assert.True(timer.IsComplete);
            timer.Reset();
            Assert.False(timer.IsComplete);
            timer.TimeRemaining = 0;
            Assert.True(timer.IsComplete);

            Assert.NotEqual(Timer.Blink(0.1f, 1f), Timer.Blink(0.6f, 1f));
            Assert.Equal(Timer.Blink(0.1f, 1f), Timer.Blink(1.1f, 1f));
            // With three states of 0.3s each, 0.1, 0.4 and 0.7 give 0, 1 and 2, and 1.0 wraps back
            // to 0.
            Assert.Equal(new[] { 0, 1, 2, 0 }, new[] { 0.1f, 0.4f, 0.7f, 1.0f }.Select(t => Timer.Blink(t, 0.3f, 3)));
        }

        [Fact]
        public void DifficultyFiveWeighsOneThird() {
            DifficultyManager.Difficulty = 5;
            Assert.Equal(1f / 3f, DifficultyManager.GetDifficultyWeightedValue(0f, 1f), 4);
            // Difficulty is static, so it is put back to 0 for later tests.
            DifficultyManager.Difficulty = 0;
        }
    }
}
