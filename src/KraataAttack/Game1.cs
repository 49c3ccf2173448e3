/*
 * Sets up a 1280 by 720 window, loads the shared font, starts SoundManager and reads the
 * high-score table, then hands every Update and Draw to the current GameState, starting with the
 * title screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace KraataAttack {
    public class Game1 : Game {
        GraphicsDeviceManager graphics;

        public Game1() {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent() {
            GameValues.font = Content.Load<SpriteFont>(@"Fonts\font");
            SoundManager.Init(this);
            // Loads the high-score table, which the title screen and ScoreRanks read.
            _ = ScoreManager.HighScore;

            // Assigning doesn't load it yet: the first read of CurrentState, in Update, calls its
            // LoadContent before it runs.
            GameState.CurrentState = new TitleScreenGameState(this);
        }

        protected override void Update(GameTime gameTime) {
            GameState.CurrentState.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime) {
            GraphicsDevice.Clear(Color.Black);
            GameState.CurrentState.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
