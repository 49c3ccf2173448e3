/*
 * Runs the attract screen. A 7 second timer cycles through the title, high-score and instruction
 * pages, and each return to the title re-initialises SpriteManager for a random character and
 * takes its backdrop and kraata sprite. Decorative kraata fall across the screen every 0.8
 * seconds. Space starts a new level with lives, score and difficulty reset, but only after the
 * static 14 second allowStart timer completes; an earlier press ends that wait instead.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace KraataAttack {
    public class TitleScreenGameState : GameState {
        private const int FONT_PADDING = 4;

        protected enum TitleScreenState {
            TITLE,
            HIGHSCORE,
            INSTRUCTIONS
        }

        Texture2D title;
        PlayerCharacter currentArea;
        Texture2D backdrop, kraataSprite;
        
        /// <summary>
        /// Static, so its progress is shared by every title screen instance rather than starting
        /// over with each one.
        /// </summary>
        private static Timer allowStart = new Timer(14f);
        Timer titleTimer = new Timer(7f);
        Timer kraataSpawnTimer = new Timer(0.8f);
        protected TitleScreenState currentState = TitleScreenState.TITLE;

        KeyboardState lastKeyState;

        public TitleScreenGameState(Game game) : base(game) {
            ChangeArea();
        }

        protected TitleScreenState NextState(TitleScreenState state) {
            switch (state) {
                case TitleScreenState.TITLE:
                    return TitleScreenState.HIGHSCORE;
                case TitleScreenState.HIGHSCORE:
                    return TitleScreenState.INSTRUCTIONS;
                case TitleScreenState.INSTRUCTIONS:
                    return TitleScreenState.TITLE;
                default:
                    return TitleScreenState.TITLE;
            }
        }

        public override void LoadContent() {
            base.LoadContent();

            SoundManager.PlayLoop(SoundManager.TitleScreenMusic);
            title = game.Content.Load<Texture2D>(@"Backdrops\kraataattacktitle");
            // A 1x1 white texture, tinted black in Draw to paint the top bar.
            blankTex = Utilities.ColorTexture.Create(game.GraphicsDevice, Color.White);

            // Captured now so that a key already held when the screen loads is not read as a fresh
            // press.
            lastKeyState = Keyboard.GetState();
        }

        public void ChangeArea() {
            currentArea = LevelGameState.GetRandomPlayerCharacter();
            SpriteManager.Init(currentArea, game);

            backdrop = SpriteManager.Backdrop;
            kraataSprite = SpriteManager.Kraata;

            // Every object in GameObjects is cast to FakeKraataGameObject, so this state must add
            // no other kind. Kraata already falling switch to the new character's sprite.
            foreach (FakeKraataGameObject kraata in GameObjects) {
                kraata.Sprite = SpriteManager.Kraata;
            }
        }

        public override void Update(GameTime gt) {
            base.Update(gt);

            titleTimer.Update(GetElapsedTime(gt));
            kraataSpawnTimer.Update(GetElapsedTime(gt));
            allowStart.Update(GetElapsedTime(gt));

            if (titleTimer.IsComplete) {
                currentState = NextState(currentState);

                if (currentState == TitleScreenState.TITLE) {
                    ChangeArea();
                }

                titleTimer.Reset();
            }

            if (kraataSpawnTimer.IsComplete) {
                FakeKraataGameObject kraata = new FakeKraataGameObject(game, this);
                // Spawns at y = 1, at a random x kept 192 pixels in from each side of the
                // viewport.
                kraata.Position = new Vector2(RandomHelper.FloatBetween(192f, game.GraphicsDevice.Viewport.Width - 192), 1);
                AddGameObject(kraata);
                kraataSpawnTimer.Reset();
            }

            KeyboardState keyState = Keyboard.GetState();
            if (keyState.IsKeyDown(Keys.Escape) && lastKeyState.IsKeyUp(Keys.Escape)) {
                game.Exit();
            }
            // The starting press is tested first, and the else branch keeps the same press from
            // also ending the wait.
            if (allowStart.IsComplete && keyState.IsKeyDown(Keys.Space) && lastKeyState.IsKeyUp(Keys.Space)) {
                SoundManager.PlayLoop(null);
                // The new LevelGameState is built before Lives, Score and Difficulty are reset
                // below, so anything its constructor reads from them sees the previous run's
                // values.
                GameState.CurrentState = new LevelGameState(game);
                ScoreManager.Lives = 3;
                ScoreManager.Score = 0;
                DifficultyManager.Difficulty = 0;
            } else if (keyState.IsKeyDown(Keys.Space) && lastKeyState.IsKeyUp(Keys.Space)) {
                allowStart.TimeRemaining = 0; // skip the cool down after the title screen is over
            }
            lastKeyState = keyState;
        }

        public override void Draw(GameTime gt) {
            // The backdrop is drawn in its own batch before base.Draw so that the game objects
            // appear on top of it.
            spriteBatch.Begin();
            spriteBatch.Draw(backdrop, Vector2.Zero, Color.White);
            spriteBatch.End();

            base.Draw(gt);

            spriteBatch.Begin();
            if (currentState == TitleScreenState.TITLE) {
                spriteBatch.Draw(title, Vector2.Zero, Color.White);
            }
            
            if(currentState == TitleScreenState.INSTRUCTIONS) { 
                DrawString("ARROW KEYS - MOVE LEFT AND RIGHT   ", 0.25f);
                DrawString("SPACE BAR  - SHOOT                 ", 0.3f);
                DrawString("P          - PAUSE                 ", 0.35f);
                DrawString("ESCAPE     - SKIP STAGE (LOSE LIFE)", 0.4f);
                DrawString("ENEMIES HURT YOU WHEN \nTHEY GET PAST YOU       ", 0.6f);
                DrawString("KILL ENEMIES TO ADVANCE", 0.675f);
            }
            
            if(currentState == TitleScreenState.HIGHSCORE) {

                // list high scores
                IEnumerable<NameScorePair> hiscores = ScoreManager.GetHiScoreTable();
                // GetHiScoreTable returns the table only after ScoreManager.HighScore has been
                // read, so that read must happen before this page is drawn. Each entry's position
                // value grows by 0.05.
                float pos = 0.25f;
                int i = 1;
                foreach (NameScorePair hiscore in hiscores) {
                    string text = String.Format("{0}. {1}: {2}", i, hiscore.Name, hiscore.Score);
                    DrawString(text, pos);
                    pos += 0.05f;
                    i++;
                }
            }

            spriteBatch.Draw(blankTex, new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, LevelGameState.TOP_PADDING), Color.Black);
            if (allowStart.IsComplete) {
                // The prompt blinks on titleTimer's clock and appears only once allowStart has
                // completed.
                if (!Timer.Blink(titleTimer.CurrentTime, 0.5f)) {
                    DrawString("PRESS SPACE", 0.9f);
                }
            }

            spriteBatch.End();
        }

        /// <summary>
        /// A decorative kraata with no collision or health. It crawls down at 100 pixels per second
        /// with a two-frame animation, and deactivates once it is a full box height below the
        /// viewport.
        /// </summary>
        private class FakeKraataGameObject : GameObject {
            private Timer crawlTimer = new Timer();

            public FakeKraataGameObject(Game game, GameState state) : base(SpriteManager.Kraata, game, state) {
                SetSourceRectangle(3);
            }

            public override void Update(float timeElapsed) {
                base.Update(timeElapsed);

                crawlTimer.Update(timeElapsed);
                SpriteIndex = Timer.Blink(crawlTimer.CurrentTime, 0.3f, 2);

                Position.Y += timeElapsed * 100;

                if (Position.Y > game.GraphicsDevice.Viewport.Height + BoundingBox.Height) {
                    Active = false;
                }
            }
        }
    }
}
