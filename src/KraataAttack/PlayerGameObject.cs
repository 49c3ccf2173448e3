/*
 * Drives the player sprite. Each Update reads the keyboard to move left and right inside the level
 * bounds and to fire the blast type that matches the chosen character, while three timers track
 * walking, the short firing pose and a blink after damage. Update sets SpriteIndex only for
 * firing. Draw picks the walk or idle frame when no shot pose is active, and hides the whole
 * sprite on alternate intervals after damage. Input and firing stop once Health reaches zero, but
 * the timers keep running.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace KraataAttack {
    public class PlayerGameObject : GameObject {
        const float speed = 375;
        KeyboardState lastState;

        Timer healthBarBlink = new Timer();
        bool healthBarBlinking;
        int lastHealth;

        Timer walkTimer = new Timer();
        Timer fireSpriteTimer = new Timer(0.1f);

        public PlayerCharacter Character { get; set; }

        public int Health { get; set; }
        public int MaxHealth { get; set; }

        public PlayerGameObject(Game game, GameState state, PlayerCharacter character) : base(SpriteManager.Toa, game, state) {
            lastState = Keyboard.GetState();

            Character = character;
            // The sheet holds four equal frames side by side: index 3 is the firing pose, and the
            // lower indices are used for idle and walking.
            SourceRectangle = new Rectangle(0, 0, Sprite.Width / 4, Sprite.Height);
            Origin = new Vector2((SourceRectangle.Width / 2), (SourceRectangle.Height / 2));
            
            // Kept stopped until the first shot so that Draw is free to choose walk and idle
            // frames.
            fireSpriteTimer.Started = false;

            MaxHealth = 100;
            Health = MaxHealth;
            lastHealth = Health;
        }

        public string GetTextureName() {
            switch (Character) {
                case PlayerCharacter.TAHU:
                    return "tahu";
                case PlayerCharacter.ONUA:
                    return "onua";
                case PlayerCharacter.POHATU:
                    return "pohatu";
                case PlayerCharacter.GALI:
                    return "gali";
                case PlayerCharacter.LEWA:
                    return "lewa";
                case PlayerCharacter.KOPAKA:
                    return "kopaka";
                default:
                    return "toa";
            }
        }

        public PlayerBlastGameObject GetBlast() {
            switch (Character) {
                case PlayerCharacter.TAHU:
                    return new TahuBlast(game, state);
                case PlayerCharacter.ONUA:
                    return new OnuaBlast(game, state);
                case PlayerCharacter.POHATU:
                    return new PohatuBlast(game, state);
                case PlayerCharacter.GALI:
                    return new GaliBlast(game, state);
                case PlayerCharacter.LEWA:
                    return new LewaBlast(game, state);
                case PlayerCharacter.KOPAKA:
                    return new KopakaBlast(game, state);
                default:
                    return new PlayerBlastGameObject(game, state);
            }
        }

        public override void Update(float timeElapsed) {
            base.Update(timeElapsed);
            
            if (Health > 0) {

                // This local shadows the state field, which is why the level is reached through
                // this.state below.
                KeyboardState state = Keyboard.GetState();

                // Cleared every frame and set again only while an arrow key is held, so Draw shows
                // the idle frame once the keys are released.
                walkTimer.Started = false;
                if (state.IsKeyDown(Keys.Right)) {
                    Position.X += speed * timeElapsed;
                    Flip = SpriteEffects.None;
                    walkTimer.Started = true;
                }
                if (state.IsKeyDown(Keys.Left)) {
                    Position.X -= speed * timeElapsed;
                    Flip = SpriteEffects.FlipHorizontally;
                    walkTimer.Started = true;
                }

                // Firing needs enemies left to kill, a fresh Space press (down now, up last frame)
                // and acceptance by PlayerBlastManager. Because of short-circuiting, GetBlast is
                // built only after the first conditions hold. The blast appears 124 pixels above
                // the player's position.
                if (((this.state as LevelGameState).EnemiesKilled < (this.state as LevelGameState).EnemiesToKill) && 
                    state.IsKeyDown(Keys.Space) && lastState.IsKeyUp(Keys.Space) &&
                    PlayerBlastManager.AddBlast(GetBlast(), Position + new Vector2(0, -124))) {
                    fireSpriteTimer.Started = true;
                    fireSpriteTimer.Reset();
                    SpriteIndex = 3;
                }

                // Clamps the centre position, not the sprite edges, to the level's horizontal
                // range.
                Position.X = MathHelper.Clamp(Position.X, this.state.Bounds.X, this.state.Bounds.X + this.state.Bounds.Width);
                lastState = state;
                
            }
            walkTimer.Update(timeElapsed);
            fireSpriteTimer.Update(timeElapsed);
            walkTimer.Update(timeElapsed);

            // The fire pose lasts 0.1 seconds, after which frame 0 is restored until Draw chooses
            // again.
            if (fireSpriteTimer.IsComplete) {
                fireSpriteTimer.Started = false;
                SpriteIndex = 0; 
            }

            // health bar stuff
            if (Health < lastHealth) {
                // lastHealth is only ever lowered here, so a drop is measured against the lowest
                // health seen so far. Each new drop restarts the 3 second blink.
                healthBarBlinking = true;
                healthBarBlink.Time = 3f;
                healthBarBlink.Reset();
                lastHealth = Health;
            }

            if (healthBarBlinking) {
                healthBarBlink.Update(timeElapsed);

                if (healthBarBlink.IsComplete) {
                    healthBarBlinking = false;
                }
            }
        }

        public override void Draw(float timeElapsed, SpriteBatch spriteBatch) {
            // On blink frames where Blink returns true, base.Draw is skipped entirely, so the
            // whole player flickers and not just a health bar.
            if (healthBarBlinking && Timer.Blink(healthBarBlink.CurrentTime, 0.2f)) {
                // do nothing - keep it blinking
            } else {
                // While the fire pose timer runs, the frame set in Update is left alone.
                if (!fireSpriteTimer.Started) {
                    if (walkTimer.Started) {
                        int index = Timer.Blink(walkTimer.CurrentTime, 0.3f, 3); // tahu has three walking sprites
                        SpriteIndex = index;
                    } else {
                        SpriteIndex = 0;
                    }
                }
                base.Draw(timeElapsed, spriteBatch);
            }
        }
    }
}
