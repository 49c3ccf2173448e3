using System;
using System.IO;
using KraataAttack;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests {
    /// <summary>
    /// The real Game1, run for one frame, in a temporary working folder for highscore.score.
    /// </summary>
    public class GameFixture : IDisposable {
        public Game1 Game { get; }
        public GameState StartState { get; }

        public GameFixture() {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            Game = new Game1();
            Game.RunOneFrame();
            StartState = GameState.CurrentState;
        }

        public void Dispose() {
            Game.Dispose();
        }

        public static GameTime Frame(float seconds) {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Starts a level as the title screen's Space does, and lets its 3 s tip run out.
        /// </summary>
        public LevelGameState StartLevel() {
            GameState.CurrentState = new LevelGameState(Game);
            ScoreManager.Lives = 3;
            ScoreManager.Score = 0;
            DifficultyManager.Difficulty = 0;
            LevelGameState level = (LevelGameState)GameState.CurrentState;
            level.Update(Frame(3f));
            return level;
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> {
    }
}
