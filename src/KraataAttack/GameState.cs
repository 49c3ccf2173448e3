using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace KraataAttack {
    /// <summary>
    /// One screen of the game: it holds its objects, updates and draws them.
    /// </summary>
    public class GameState {
        private static GameState currentState;
        private static bool currentStateLoaded;

        /// <summary>
        /// Setting it unloads the old state. The new state loads the next time it is read, so after
        /// the Update that assigned it has returned and before its own first Update and Draw.
        /// </summary>
        public static GameState CurrentState {
            get {
                if (!currentStateLoaded) {
                    currentStateLoaded = true;
                    currentState.LoadContent();
                }
                return currentState;
            }
            set {
                if (currentState != null) {
                    currentState.UnloadContent();
                }
                currentState = value;
                currentStateLoaded = false;
            }
        }

        protected Game game;
        protected SpriteBatch spriteBatch;
        protected List<GameObject> gameObjects = new List<GameObject>();
        protected Texture2D blankTex;

        public virtual IEnumerable<GameObject> GameObjects { get { return gameObjects; } }

        /// <summary>
        /// The area objects keep to; the whole viewport until a state sets its own.
        /// </summary>
        public Rectangle Bounds { get; set; }

        public GameState(Game game) {
            this.game = game;
            Bounds = game.GraphicsDevice.Viewport.Bounds;
        }

        public virtual void LoadContent() {
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
        }

        public virtual void UnloadContent() {
        }

        public float GetElapsedTime(GameTime gt) {
            return (float)gt.ElapsedGameTime.TotalSeconds;
        }

        public void AddGameObject(GameObject obj) {
            gameObjects.Add(obj);
        }

        public virtual void Update(GameTime gt) {
            float elapsed = GetElapsedTime(gt);
            // The loop runs over a copy so inactive objects can be removed during it.
            foreach (GameObject obj in GameObjects.ToList()) {
                if (obj.Active) {
                    obj.Update(elapsed);
                } else {
                    gameObjects.Remove(obj);
                }
            }
        }

        public virtual void Draw(GameTime gt) {
            float elapsed = GetElapsedTime(gt);
            spriteBatch.Begin();
            foreach (GameObject obj in GameObjects) {
                if (obj.Active) {
                    obj.Draw(elapsed, spriteBatch);
                }
            }
            spriteBatch.End();
        }

        public void DrawString(string text, float vertPos) {
            SpriteFont font = GameValues.font;

            Vector2 textSize = font.MeasureString(text);
            // vertPos is a fraction of the free height, not of the screen, so 0.5 centres the text
            // vertically.
            Vector2 position = new Vector2((game.GraphicsDevice.Viewport.Width - textSize.X) / 2, (game.GraphicsDevice.Viewport.Height - textSize.Y) * vertPos);

            // The box starts 4 pixels above and left of the text but is only 4 pixels larger, so
            // it does not pad the right or bottom edge.
            spriteBatch.Draw(blankTex, new Rectangle((int)position.X - 4, (int)position.Y - 4, (int)textSize.X + 4, (int)textSize.Y + 4), Color.Black);
            spriteBatch.DrawString(font, text, position, Color.White);
        }
    }
}
