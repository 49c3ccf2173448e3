/*
 * Runs one normal level: it picks a character not yet played, spawns enemies at timed intervals
 * along the top of a bounded play area, raises difficulty over time, counts kills, and ends when
 * the player's health reaches zero or the kill target is met. Update moves through three phases: a
 * start countdown that shows the character tip, active play, and an end phase that waits on
 * gameOverTimer before switching GameState.CurrentState. LoadContent must run before Update or
 * Draw, since it creates the player, the enemy list, the spawn timer and the particle systems.
 * Draw layers the backdrop, the base objects, the particles and then the HUD.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace KraataAttack
{
    public class LevelGameState : GameState
    {
        /// <summary>
        /// Horizontal margin on each side that is left out of Bounds; it also sets the health bar's
        /// width.
        /// </summary>
        protected const int sidePadding = 192;
        /// <summary>
        /// Height of the black HUD strip drawn across the top; Bounds starts below it, and enemies
        /// spawn one pixel lower.
        /// </summary>
        public const int TOP_PADDING = 52;

        #region Fields
        private Timer enemySpawnTimer;
        protected Texture2D backdrop;

        protected bool paused = false;
        /// <summary>
        /// Keyboard state from the previous frame, so that P and Escape act only on the frame a key
        /// goes from up to down.
        /// </summary>
        protected KeyboardState lastKeyState;

        public PlayerCharacter Character;
        #endregion

        #region Properties
        /// <summary>
        /// Enemies and both static blast lists are not added through AddGameObject; they only reach
        /// callers of GameObjects through this concatenation.
        /// </summary>
        public override IEnumerable<GameObject> GameObjects { get { return gameObjects.Concat(PlayerBlastManager.Blasts.Cast<GameObject>()).Concat(RahkshiBlastGameObject.Blasts.Cast<GameObject>()).Concat(Enemies.Cast<GameObject>()); } }
        public List<EnemyGameObject> Enemies { get; protected set; }

        public Particles.ExplosionParticleSystem Explosion { get; protected set; }
        public Particles.SplatParticleSystem Splat { get; protected set; }

        /// <summary>
        /// Set from DifficultyManager in LoadContent; once EnemiesKilled reaches it, the level
        /// counts as cleared.
        /// </summary>
        public int EnemiesToKill { get; set; }
        public int EnemiesKilled { get; set; }
        #endregion

        public PlayerGameObject player;

        /// <summary>
        /// Advances only during active play, so pauses, the countdown and the end phase do not
        /// affect the spawn rate it feeds.
        /// </summary>
        protected Timer gameTimer = new Timer();
        private Timer difficultyTimer = new Timer();

        /// <summary>
        /// While Started is true, Update runs only this countdown and Draw shows the tip; Update
        /// clears Started when it completes.
        /// </summary>
        protected Timer levelStartTimer = new Timer(3f);

        #region Tips
        /// <summary>
        /// DrawBeginningTip indexes both dictionaries directly, so every character
        /// GetRandomCharacter can return needs an entry in each, or a KeyNotFoundException is
        /// thrown.
        /// </summary>
        Dictionary<PlayerCharacter, string> charNames = new Dictionary<PlayerCharacter, string>() { 
            {PlayerCharacter.TAHU, "TAHU NUVA"},
            {PlayerCharacter.POHATU, "POHATU NUVA"},
            {PlayerCharacter.ONUA, "ONUA NUVA"},
            {PlayerCharacter.GALI, "GALI NUVA"},
            {PlayerCharacter.LEWA, "LEWA NUVA"},
            {PlayerCharacter.KOPAKA, "KOPAKA NUVA"},
            };

        Dictionary<PlayerCharacter, string> charTips = new Dictionary<PlayerCharacter, string>() { 
            {PlayerCharacter.TAHU, "FIREBALLS EXPLODE \nON IMPACT"},
            {PlayerCharacter.POHATU, "ROCKS ROLL THROUGH \nENEMIES"},
            {PlayerCharacter.ONUA, "EARTH CHARGES DETONATE \nAFTER TIME"},
            {PlayerCharacter.GALI, "WATER BLASTS CAN RESTORE \nYOUR HEALTH"},
            {PlayerCharacter.LEWA, "TORNADOS CAN BE GUIDED"},
            {PlayerCharacter.KOPAKA, "ICE FREEZES ENEMIES"},
            };
        #endregion

        /// <summary>
        /// Delay between the level ending and the state switch; it advances only in the end phase,
        /// and Escape cuts it short.
        /// </summary>
        protected Timer gameOverTimer = new Timer(3f);

        public LevelGameState(Game game) : base(game)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The character is chosen and passed to SpriteManager.Init before the player is built,
            // because the player's Sprite is read right after.
            Character = GetRandomCharacter();
            SpriteManager.Init(Character, game);

            player = new PlayerGameObject(game, this, Character);
            // With the origin at the sprite's bottom edge, Position marks its feet, placed 8
            // pixels above the bottom of the viewport.
            player.Origin.Y = player.Sprite.Height;
            player.Position = new Vector2(game.GraphicsDevice.Viewport.Width / 2, game.GraphicsDevice.Viewport.Height - 8);
            AddGameObject(player);

            Enemies = new List<EnemyGameObject>();

            enemySpawnTimer = new Timer(DifficultyManager.GetSpawnRate(0));
            ResetDifficultyTimer();

            backdrop = SpriteManager.Backdrop;

            blankTex = Utilities.ColorTexture.Create(game.GraphicsDevice, Color.White);

            // For a 1280x720 viewport this gives Rectangle(192, 52, 896, 668).
            Bounds = new Rectangle(sidePadding, TOP_PADDING, game.GraphicsDevice.Viewport.Width - sidePadding * 2, game.GraphicsDevice.Viewport.Height - TOP_PADDING);

            Explosion = new Particles.ExplosionParticleSystem(game, 3, "Sprites\\explosion", spriteBatch);
            Splat = new Particles.SplatParticleSystem(game, 3, spriteBatch);
            Explosion.Initialize();
            Splat.Initialize();

            EnemiesToKill = DifficultyManager.EnemiesToKill;
            EnemiesKilled = 0;

            // Captured now so that a key already held during loading is not taken as a new press
            // on the first frame.
            lastKeyState = Keyboard.GetState();
        }

        /// <summary>
        /// Static, so it persists across LevelGameState instances and consecutive levels cycle
        /// through the characters without repeats.
        /// </summary>
        static List<PlayerCharacter> alreadyPlayed = new List<PlayerCharacter>();
        public PlayerCharacter GetRandomCharacter()
        {
            // Only six distinct values can be added and none twice, so the list is emptied once
            // all six are used; without this the loop below would never end.
            if (alreadyPlayed.Count >= 6)
                alreadyPlayed.Clear();

            // Draws again until it gets an unused character; with five already used, it takes six
            // draws on average.
            while (true)
            {
                var randomChar = GetRandomPlayerCharacter();

                if (!alreadyPlayed.Contains(randomChar))
                {
                    alreadyPlayed.Add(randomChar);
                    return randomChar;
                }
            }
        }

        public static PlayerCharacter GetRandomPlayerCharacter()
        {
            // The upper bound of Next is exclusive, so the result is 0 to 5 and each case maps to
            // one character.
            int randomNumber = RandomHelper.Random.Next(0, 6);
            switch (randomNumber)
            {
                case 0:
                    return PlayerCharacter.TAHU;

                case 1:
                    return PlayerCharacter.POHATU;

                case 2:
                    return PlayerCharacter.ONUA;

                case 3:
                    return PlayerCharacter.GALI;

                case 4:
                    return PlayerCharacter.LEWA;

                case 5:
                    return PlayerCharacter.KOPAKA;

                default:
                    return PlayerCharacter.TAHU;
            }
        }

        /// <summary>
        /// DifficultyIncreaseTime is read again on each reset, so the interval follows the current
        /// value.
        /// </summary>
        public void ResetDifficultyTimer()
        {
            difficultyTimer.Reset();
            difficultyTimer.Time = DifficultyManager.DifficultyIncreaseTime;
        }
        public void ResetTimer()
        {
            enemySpawnTimer.Reset();
            // The spawn interval is looked up from the play time so far, so it can change as the
            // level goes on.
            enemySpawnTimer.Time = DifficultyManager.GetSpawnRate(gameTimer.CurrentTime);
        }

        public override void Update(GameTime gt)
        {
            KeyboardState newKeyState = Keyboard.GetState();

            float elapsedTime = GetElapsedTime(gt);

            // When the countdown is not running, the level is either in play or in its end phase;
            // P toggles pause only in these phases.
            if (!levelStartTimer.Started)
            {
                if (newKeyState.IsKeyDown(Keys.P) && lastKeyState.IsKeyUp(Keys.P))
                {
                    paused = !paused;
                }

                if (!paused)
                {
                    // Both death and reaching the kill target end the level. In this branch
                    // base.Update and the spawn logic are skipped and only the player keeps
                    // updating.
                    if (player.Health <= 0 || EnemiesKilled >= EnemiesToKill)
                    {
                        gameOverTimer.Update(elapsedTime);

                        player.Update(elapsedTime);
                        // Particles keep animating after a clear, but freeze after a death.
                        if (player.Health > 0)
                        {
                            Splat.Update(gt);
                            Explosion.Update(gt);
                        }

                        if (gameOverTimer.IsComplete)
                        {
                            SoundManager.PlayLoop(null);
                            // A death costs one life and a clear raises difficulty by one.
                            if (player.Health <= 0)
                                ScoreManager.Lives--;
                            else
                                DifficultyManager.Difficulty++;

                            // Lives exactly zero leads to game over; a clear leads to the boss
                            // level with the same character; a death with lives left starts a new
                            // level, which picks a different character.
                            if (ScoreManager.Lives == 0)
                            {
                                GameState.CurrentState = new GameOverGameState(game);
                            }
                            else if (player.Health > 0)
                            {
                                GameState.CurrentState = new BossLevelGameState(game, Character);
                            }
                            else
                            {
                                GameState.CurrentState = new LevelGameState(game);
                            }
                        }
                        // Checked after the completion test, so the switch happens on the next
                        // frame.
                        if (newKeyState.IsKeyDown(Keys.Escape) && lastKeyState.IsKeyUp(Keys.Escape))
                        {
                            gameOverTimer.TimeRemaining = 0;
                        }
                    }

                    else
                    {
                        base.Update(gt);

                        // Inactive enemies are gathered first and removed after the loop, because
                        // removing items from a List while enumerating it throws.
                        List<EnemyGameObject> enemiesToRemove = new List<EnemyGameObject>();
                        foreach (EnemyGameObject obj in Enemies)
                            if (!obj.Active)
                            {
                                // Only enemies that went inactive with health at or below zero
                                // count as kills; others are removed without counting.
                                if (obj.Health <= 0)
                                    EnemiesKilled++;
                                enemiesToRemove.Add(obj);
                            }

                        foreach (EnemyGameObject obj in enemiesToRemove)
                            Enemies.Remove(obj);

                        enemySpawnTimer.Update(elapsedTime);
                        if (enemySpawnTimer.IsComplete)
                        {
                            // When GetByProbability(DifficultyManager.KraataSpawnRate) is true, a
                            // RahkshiGameObject is spawned, otherwise a KraataGameObject; both
                            // start at a random X across Bounds (192 to 1088 in the 1280x720
                            // example).
                            if (RandomHelper.GetByProbability(DifficultyManager.KraataSpawnRate))
                            {
                                RahkshiGameObject r = new RahkshiGameObject(game, this);
                                r.Position.X = RandomHelper.FloatBetween(Bounds.X, Bounds.Width + Bounds.X);
                                r.Position.Y = Bounds.Y + 1;
                                Enemies.Add(r);
                            }
                            else
                            {
                                KraataGameObject r = new KraataGameObject(game, this);
                                r.Position.X = RandomHelper.FloatBetween(Bounds.X, Bounds.Width + Bounds.X);
                                r.Position.Y = Bounds.Y + 1;
                                Enemies.Add(r);
                            }

                            // Restarts the spawn countdown with the interval for the current
                            // gameTimer time.
                            ResetTimer();
                        }

                        difficultyTimer.Update(elapsedTime);
                        if (difficultyTimer.IsComplete)
                        {
                            // Difficulty goes up by one after each interval of uninterrupted play.
                            DifficultyManager.Difficulty++;
                            ResetDifficultyTimer();
                        }

                        gameTimer.Update(elapsedTime);
                        Explosion.Update(gt);
                        Splat.Update(gt);

                        // Escape during play forfeits: health drops to zero, and the next frame
                        // enters the end phase, which costs a life.
                        if (newKeyState.IsKeyDown(Keys.Escape) && lastKeyState.IsKeyUp(Keys.Escape))
                        {
                            player.Health = 0;
                            paused = false;
                        }
                    }
                }
            }
            else
            {
                levelStartTimer.Update(elapsedTime);

                if (levelStartTimer.IsComplete)
                {
                    // Clearing Started sends the next frame into play and starts the music once.
                    levelStartTimer.Started = false;
                    SoundManager.PlayLoop(SoundManager.InGameMusic);
                }

                if (newKeyState.IsKeyDown(Keys.Escape) && lastKeyState.IsKeyUp(Keys.Escape))
                {
                    // Escape skips the countdown; it completes on the next frame.
                    levelStartTimer.TimeRemaining = 0;
                }
            }

            // Runs on every path, so edge detection stays correct across phases and pauses.
            lastKeyState = newKeyState;
        }

        public override void Draw(GameTime gt)
        {
            spriteBatch.Begin();
            // The backdrop is stretched over the whole viewport in its own batch, so it sits
            // behind everything base.Draw renders.
            spriteBatch.Draw(backdrop, new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, game.GraphicsDevice.Viewport.Height), Color.White);
            spriteBatch.End();

            base.Draw(gt);

            // Particles are drawn after the base objects so effects appear on top of them.
            Splat.Draw(gt);
            Explosion.Draw(gt);

            spriteBatch.Begin();

            spriteBatch.Draw(blankTex, new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, TOP_PADDING), Color.Black);

            int padding = 8;

            // Draw health bar
            int health = player.Health;

            // healthStringSize includes 8 pixels of padding and actualHealthStringSize does not;
            // the first places the bar and the second centres the label.
            Vector2 healthStringSize = GameValues.font.MeasureString("HEALTH") + new Vector2(padding, padding);
            Vector2 healthBarDimensions = new Vector2(sidePadding, 16);
            Vector2 actualHealthStringSize = GameValues.font.MeasureString("HEALTH");

            // The label is centred over the bar. If "HEALTH" is 60 wide, the bar starts at
            // 32+68=100 with its centre at 196, and the label x is 32+68+96-30=166. The label's y
            // is 8, and the bar sits one text height plus 8 below the top.
            spriteBatch.DrawString(GameValues.font, "HEALTH", new Vector2(padding * 4f + healthStringSize.X + healthBarDimensions.X / 2f - actualHealthStringSize.X / 2f, padding), Color.White);
            spriteBatch.Draw(blankTex, new Rectangle((int)healthStringSize.X + padding * 4, (int)actualHealthStringSize.Y + padding, (int)healthBarDimensions.X, (int)healthBarDimensions.Y), Color.Red);
            // The green fill treats health on a 0 to 100 scale over the 192-pixel red bar: health
            // 50 gives a width of 96.
            spriteBatch.Draw(blankTex, new Rectangle((int)healthStringSize.X + padding * 4, (int)actualHealthStringSize.Y + padding, (int)MathHelper.Lerp(0, healthBarDimensions.X, health / 100f), (int)healthBarDimensions.Y), Color.Lime);

            // Shown only once the end phase has started and the kill target is reached, not after
            // a death.
            if (gameOverTimer.Started && EnemiesKilled >= EnemiesToKill)
            {
                string clearString = "CLEAR!!";
                Vector2 clearStringSize = GameValues.font.MeasureString(clearString);
                Vector2 clearPosition = new Vector2((game.GraphicsDevice.Viewport.Width - clearStringSize.X) / 2, (game.GraphicsDevice.Viewport.Height - clearStringSize.Y) / 2);

                spriteBatch.Draw(blankTex, new Rectangle((int)clearPosition.X - padding / 2, (int)clearPosition.Y - padding / 2, (int)clearStringSize.X + padding / 2, (int)clearStringSize.Y + padding / 2), Color.Black);
                spriteBatch.DrawString(GameValues.font, clearString, clearPosition, Color.White);
            }

            if (levelStartTimer.Started)
                DrawBeginningTip();

            if (paused)
            {
                string pausedString = "PAUSED";
                Vector2 pausedStringSize = GameValues.font.MeasureString(pausedString);
                Vector2 pausedPosition = new Vector2((game.GraphicsDevice.Viewport.Width - pausedStringSize.X) / 2, (game.GraphicsDevice.Viewport.Height - pausedStringSize.Y) / 2);

                spriteBatch.Draw(blankTex, new Rectangle((int)pausedPosition.X - padding / 2, (int)pausedPosition.Y - padding / 2, (int)pausedStringSize.X + padding / 2, (int)pausedStringSize.Y + padding / 2), Color.Black);
                spriteBatch.DrawString(GameValues.font, pausedString, pausedPosition, Color.White);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// The name sits at 40% and the tip at 60% of the viewport's free height; both use the
        /// name's height. The method is virtual so derived states can replace the tip.
        /// </summary>
        protected virtual void DrawBeginningTip()
        {
            string charName = charNames[Character];
            string charTip = charTips[Character];

            Vector2 charNameStringSize = GameValues.font.MeasureString(charName);
            Vector2 charTipStringSize = GameValues.font.MeasureString(charTip);

            Vector2 namePosition = new Vector2((game.GraphicsDevice.Viewport.Width - charNameStringSize.X) / 2, (game.GraphicsDevice.Viewport.Height - charNameStringSize.Y) * 0.4f);
            Vector2 tipPosition = new Vector2((game.GraphicsDevice.Viewport.Width - charTipStringSize.X) / 2, (game.GraphicsDevice.Viewport.Height - charNameStringSize.Y) * 0.6f);

            spriteBatch.Draw(blankTex, new Rectangle((int)namePosition.X - 4, (int)namePosition.Y - 4, (int)charNameStringSize.X + 4, (int)charNameStringSize.Y + 4), Color.Black);
            spriteBatch.DrawString(GameValues.font, charName, namePosition, Color.White);
            spriteBatch.Draw(blankTex, new Rectangle((int)tipPosition.X - 4, (int)tipPosition.Y - 4, (int)charTipStringSize.X + 4, (int)charTipStringSize.Y + 4), Color.Black);
            spriteBatch.DrawString(GameValues.font, charTip, tipPosition, Color.White);
        }

        /// <summary>
        /// The blast lists are static and feed GameObjects, so they are cleared here to stop one
        /// level's blasts carrying into the next.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            PlayerBlastManager.ClearBlasts();
            RahkshiBlastGameObject.ClearBlasts();
        }
    }
}
