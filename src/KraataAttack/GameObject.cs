using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace KraataAttack {
    public class GameObject {
        protected Game game;
        protected GameState state;

        public Texture2D Sprite { get; set; }
        public Vector2 Position;
        public Vector2 Origin;
        /// <summary>
        /// The first frame of the sheet; SpriteIndex moves it along by whole frames.
        /// </summary>
        public Rectangle SourceRectangle { get; set; }
        public int SpriteIndex { get; set; }
        public SpriteEffects Flip { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// The frame's rectangle placed with its origin at Position.
        /// </summary>
        public Rectangle BoundingBox {
            get { return new Rectangle((int)(Position.X - Origin.X), (int)(Position.Y - Origin.Y), SourceRectangle.Width, SourceRectangle.Height); }
        }

        public GameObject(Texture2D sprite, Game game, GameState state) {
            Sprite = sprite;
            this.game = game;
            this.state = state;
            Active = true;
            SetSourceRectangle(1);
        }

        /// <summary>
        /// One frame of a sheet that many columns wide, with the origin at the frame's centre.
        /// </summary>
        public void SetSourceRectangle(int columns) {
            SourceRectangle = new Rectangle(0, 0, Sprite.Width / columns, Sprite.Height);
            Origin = new Vector2(SourceRectangle.Width / 2, SourceRectangle.Height / 2);
        }

        public virtual void Update(float timeElapsed) {
        }

        public virtual void Draw(float timeElapsed, SpriteBatch spriteBatch) {
            Rectangle source = SourceRectangle;
            source.X += SpriteIndex * source.Width;
            spriteBatch.Draw(Sprite, Position, source, Color.White, 0f, Origin, 1f, Flip, 0f);
        }
    }
}
