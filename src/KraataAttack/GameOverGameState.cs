using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace KraataAttack {
    /// <summary>
    /// Shows the final score. A score that ranks asks for a name and saves it to the high-score
    /// table; either way the game then goes back to the title screen.
    /// </summary>
    public class GameOverGameState : GameState {
        Texture2D backdrop;
        bool scoreRanks;
        string name = "";

        KeyboardState lastKeyState;

        public GameOverGameState(Game game) : base(game) {
        }

        public override void LoadContent() {
            base.LoadContent();

            SoundManager.PlaySong(SoundManager.GameOverMusic);
            // The last level's area is still loaded.
            backdrop = SpriteManager.Backdrop;
            blankTex = Utilities.ColorTexture.Create(game.GraphicsDevice, Color.White);
            scoreRanks = ScoreManager.ScoreRanks(ScoreManager.Score);

            // Seeding with the current keys means a key still held from the level is not read as
            // a fresh press.
            lastKeyState = Keyboard.GetState();
        }

        public override void Update(GameTime gt) {
            base.Update(gt);

            KeyboardState keyState = Keyboard.GetState();
            if (scoreRanks) {
                foreach (Keys key in keyState.GetPressedKeys()) {
                    if (lastKeyState.IsKeyUp(key) && ((key >= Keys.A && key <= Keys.Z) || (key >= Keys.D0 && key <= Keys.D9))) {
                        // The letter and digit keys have the values of their characters.
                        name += (char)key;
                    }
                }
                if (keyState.IsKeyDown(Keys.Back) && lastKeyState.IsKeyUp(Keys.Back) && name.Length > 0) {
                    name = name.Substring(0, name.Length - 1);
                }
                // An empty name is not taken.
                if (keyState.IsKeyDown(Keys.Enter) && lastKeyState.IsKeyUp(Keys.Enter) && name.Length > 0) {
                    ScoreManager.AddHighScore(name, ScoreManager.Score);
                    GameState.CurrentState = new TitleScreenGameState(game);
                }
            } else if ((keyState.IsKeyDown(Keys.Space) && lastKeyState.IsKeyUp(Keys.Space)) ||
                       (keyState.IsKeyDown(Keys.Enter) && lastKeyState.IsKeyUp(Keys.Enter))) {
                GameState.CurrentState = new TitleScreenGameState(game);
            }
            lastKeyState = keyState;
        }

        public override void Draw(GameTime gt) {
            spriteBatch.Begin();
            spriteBatch.Draw(backdrop, new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, game.GraphicsDevice.Viewport.Height), Color.White);

            DrawString("GAME OVER", 0.3f);
            DrawString(String.Format("SCORE: {0}", ScoreManager.Score), 0.4f);
            if (scoreRanks) {
                DrawString("NEW HIGH SCORE! TYPE YOUR NAME, THEN ENTER", 0.55f);
                DrawString("NAME: " + name, 0.65f);
            } else {
                DrawString("PRESS SPACE", 0.9f);
            }

            spriteBatch.End();
        }
    }
}
