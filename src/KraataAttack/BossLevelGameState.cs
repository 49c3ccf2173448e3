/*
 * Runs one boss fight as a level state. The constructor picks one of four bosses at random.
 * LoadContent builds the player, the arena bounds, the particle systems and an enemy list that
 * holds only that boss. Update then moves through an intro held by levelStartTimer, then play,
 * then a defeat or victory countdown on the shared gameOverTimer, after which it swaps
 * GameState.CurrentState to a game-over or fresh level state. Draw renders the backdrop and
 * objects, then the particles, then a HUD with a health bar and text banners. Key presses are
 * edge-triggered against lastKeyState, which Update refreshes at the end of every call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KraataAttack
{
    public class BossLevelGameState : LevelGameState
    {
        /// <summary>
        /// The single foe of this fight; its Active flag is what Update checks to decide the boss
        /// has been beaten.
        /// </summary>
        private EnemyGameObject boss;
        /// <summary>
        /// Display name of the chosen boss, used by DrawBeginningTip to build the intro banner,
        /// such as "MUAKA FIGHT!".
        /// </summary>
        private string bossName;

        public BossLevelGameState(Game game, PlayerCharacter character)
            : base(game)
        {
            Character = character;

            // Next(4) yields 0 to 3, so each case can be picked and boss is always set; each boss
            // gets this state so it can reach the player and the arena bounds.
            switch (RandomHelper.Random.Next(4))
            {
                case 0: boss = new MuakaBossEnemy(game, this); bossName = "MUAKA"; break;
                case 1: boss = new TarakavaBossEnemy(game, this); bossName = "TARAKAVA"; break;
                case 2: boss = new NuijagaBossEnemy(game, this); bossName = "NUI-JAGA"; break;
                case 3: boss = new KaneraBossEnemy(game, this); bossName = "KANE-RA"; break;
            }
        }

        public override void LoadContent()
        {
            spriteBatch = new SpriteBatch(game.GraphicsDevice);

            // The stage's player is built with the Character stored in the constructor, so the
            // hero keeps its own blast.
            player = new PlayerGameObject(game, this, Character);
            // Putting the origin at the sprite's bottom edge makes Position the player's feet, so
            // the next line stands it 8 pixels above the screen bottom.
            player.Origin.Y = player.Sprite.Height;
            player.Position = new Vector2(game.GraphicsDevice.Viewport.Width / 2, game.GraphicsDevice.Viewport.Height - 8);
            AddGameObject(player);

            backdrop = SpriteManager.Backdrop;
            blankTex = Utilities.ColorTexture.Create(game.GraphicsDevice, Color.White);
            // The play area leaves out sidePadding on both sides and TOP_PADDING at the top, where
            // the HUD bar is drawn; the bosses bounce off and wrap around these bounds.
            Bounds = new Rectangle(sidePadding, TOP_PADDING, game.GraphicsDevice.Viewport.Width - sidePadding * 2, game.GraphicsDevice.Viewport.Height - TOP_PADDING);
            Explosion = new Particles.ExplosionParticleSystem(game, 3, "Sprites\\explosion", spriteBatch);
            Splat = new Particles.SplatParticleSystem(game, 3, spriteBatch);
            Explosion.Initialize(); Splat.Initialize();

            // Centred horizontally in the arena and a quarter of its height down; a 400-pixel-tall
            // Bounds puts the boss at y = 100. Bounds.Y is not added, so that fraction is measured
            // from the screen top.
            boss.Position = new Vector2(Bounds.Width / 2 + Bounds.X, MathHelper.Lerp(0f, Bounds.Height, 0.25f));
            // The enemy list holds only the boss and one kill is required, so the level's kill
            // count is met by that single defeat.
            Enemies = new List<EnemyGameObject>();
            Enemies.Add(boss);
            EnemiesToKill = 1;

            // Seeding lastKeyState here means a key already held while loading is not taken as a
            // fresh press on the first Update.
            lastKeyState = Keyboard.GetState();
        }

        public override void Update(GameTime gt)
        {
            var keys = Keyboard.GetState();
            var elapsed = GetElapsedTime(gt);
            // While levelStartTimer is started, the fight is in its intro: only that timer
            // advances (see the else branch) and nothing else moves.
            if (!levelStartTimer.Started)
            {
                // The toggle fires only on the frame P goes from up to down, so holding the key
                // does not flicker the pause.
                if (keys.IsKeyDown(Keys.P) && lastKeyState.IsKeyUp(Keys.P))
                {
                    paused = !paused;
                }
                if (!paused)
                {
                    // Defeat branch: once health reaches zero, only the player keeps updating
                    // while gameOverTimer counts down; the other objects and particles are frozen.
                    if (player.Health <= 0)
                    {
                        gameOverTimer.Update(elapsed);
                        player.Update(elapsed);
                        if (gameOverTimer.IsComplete)
                        {
                            SoundManager.PlayLoop(null);
                            // When the countdown ends a life is spent. Reaching exactly zero ends
                            // the game; otherwise play resumes in a new ordinary level, not a
                            // rematch.
                            ScoreManager.Lives = ScoreManager.Lives - 1;
                            if (ScoreManager.Lives == 0)
                            {
                                GameState.CurrentState = new GameOverGameState(game);
                            }
                            else
                            {
                                GameState.CurrentState = new LevelGameState(game);
                            }
                        }
                        // Escape zeroes the remaining time so the countdown ends early.
                        if (keys.IsKeyDown(Keys.Escape) && lastKeyState.IsKeyUp(Keys.Escape))
                        {
                            gameOverTimer.TimeRemaining = 0f;
                        }
                    }
                    else if (!boss.Active)
                    {
                        // Victory branch, entered once the boss deactivates itself on death. The
                        // kill is recorded and gameOverTimer is reused as a delay while particles
                        // and the player keep animating.
                        EnemiesKilled = 1;
                        gameOverTimer.Update(elapsed);
                        player.Update(elapsed);
                        Splat.Update(gt);
                        Explosion.Update(gt);
                        if (gameOverTimer.IsComplete)
                        {
                            // The boss bonus is added only when the delay ends; then the music
                            // stops and a new normal level begins.
                            ScoreManager.Score += 5000;
                            SoundManager.PlayLoop(null);
                            GameState.CurrentState = new LevelGameState(game);
                        }
                    }
                    else
                    {
                        // Iterates over a copied list because inactive objects are removed from
                        // gameObjects inside the loop, which would otherwise break the
                        // enumeration.
                        foreach (GameObject obj in GameObjects.ToList())
                        {
                            if (obj.Active)
                            {
                                obj.Update(elapsed);
                            }
                            else
                            {
                                gameObjects.Remove(obj);
                            }
                        }
                        this.gameTimer.Update(elapsed);
                        Explosion.Update(gt);
                        Splat.Update(gt);
                        // Escape during play forfeits: health set to zero sends the next Update
                        // into the defeat branch.
                        if (keys.IsKeyDown(Keys.Escape) && lastKeyState.IsKeyUp(Keys.Escape))
                        {
                            player.Health = 0;
                            paused = false;
                        }
                    }
                }
            }
            else
            {
                // The intro ends when levelStartTimer completes. Clearing Started hands control to
                // the play branches and starts the boss music, and Escape skips the rest of the
                // intro.
                levelStartTimer.Update(elapsed);
                if (levelStartTimer.IsComplete)
                {
                    levelStartTimer.Started = false;
                    SoundManager.PlayLoop(SoundManager.BossFightMusic);
                }
                if (keys.IsKeyDown(Keys.Escape) && lastKeyState.IsKeyUp(Keys.Escape))
                {
                    levelStartTimer.TimeRemaining = 0f;
                }
            }
            lastKeyState = keys;
        }

        public override void Draw(GameTime gt)
        {
            var elapsed = GetElapsedTime(gt);
            spriteBatch.Begin();
            spriteBatch.Draw(backdrop, new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, game.GraphicsDevice.Viewport.Height), Color.White);
            // Inactive objects are skipped here but stay in the list until Update removes them.
            foreach (var obj in GameObjects)
            {
                if (obj.Active)
                {
                    obj.Draw(elapsed, spriteBatch);
                }
            }
            // The batch is closed before the particle systems draw and reopened after, so
            // particles appear over the game objects and under the HUD.
            spriteBatch.End();
            Splat.Draw(gt); Explosion.Draw(gt);
            spriteBatch.Begin();
            // Black strip over the TOP_PADDING area that Bounds leaves free, behind the health
            // display.
            spriteBatch.Draw(blankTex, new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, TOP_PADDING), Color.Black);
            {
                int padding = 8;
                var health = player.Health;

                // healthStringSize is the label size plus the 8-pixel padding and puts the bar's
                // left edge at 32 plus that width. The label is centred horizontally over the bar,
                // which sits just below the label's height.
                var healthStringSize = GameValues.font.MeasureString("HEALTH") + new Vector2(padding, padding);
                var healthBarDimensions = new Vector2(sidePadding, 16);
                var actualHealthStringSize = GameValues.font.MeasureString("HEALTH");
                spriteBatch.DrawString(GameValues.font, "HEALTH", new Vector2(32 + healthStringSize.X + (healthBarDimensions.X / 2) - (actualHealthStringSize.X / 2), padding), Color.White);
                spriteBatch.Draw(blankTex, new Rectangle((int)healthStringSize.X + 32, (int)actualHealthStringSize.Y + padding, (int)healthBarDimensions.X, (int)healthBarDimensions.Y), Color.Red);
                // The red full-width bar is overdrawn by a lime bar scaled by health out of 100;
                // with a 200-pixel bar, health 35 gives Lerp(0, 200, 0.35) = 70 pixels of green.
                spriteBatch.Draw(blankTex, new Rectangle((int)healthStringSize.X + 32, (int)actualHealthStringSize.Y + padding, (int)MathHelper.Lerp(0f, healthBarDimensions.X, health / 100f), (int)healthBarDimensions.Y), Color.Lime);
                // The victory banners show during the victory delay; "+5000!" sits at 60 percent
                // of the free vertical space, below the centred "CLEAR!!".
                if (gameOverTimer.Started && !boss.Active)
                {
                    string text = "CLEAR!!";
                    var textSize = GameValues.font.MeasureString(text);
                    var textLoc = new Vector2((game.GraphicsDevice.Viewport.Width - textSize.X) / 2f, (game.GraphicsDevice.Viewport.Height - textSize.Y) / 2f);
                    // Each black backing box starts 4 pixels above and left of its text so the
                    // white letters stand out from the scene.
                    spriteBatch.Draw(blankTex, new Rectangle((int)textLoc.X - 4, (int)textLoc.Y - 4, (int)textSize.X + 4, (int)textSize.Y + 4), Color.Black);
                    spriteBatch.DrawString(GameValues.font, text, textLoc, Color.White);

                    text = "+5000!";
                    textSize = GameValues.font.MeasureString(text);
                    textLoc = new Vector2((game.GraphicsDevice.Viewport.Width - textSize.X) / 2f, (game.GraphicsDevice.Viewport.Height - textSize.Y) * 0.6f);
                    spriteBatch.Draw(blankTex, new Rectangle((int)textLoc.X - 4, (int)textLoc.Y - 4, (int)textSize.X + 4, (int)textSize.Y + 4), Color.Black);
                    spriteBatch.DrawString(GameValues.font, text, textLoc, Color.White);
                }
                // The intro banner shows for as long as Update keeps the fight in its intro phase.
                if (levelStartTimer.Started)
                {
                    DrawBeginningTip();
                }
                // PAUSED is drawn last so it sits above every other overlay.
                if (paused)
                {
                    string text = "PAUSED";
                    var textSize = GameValues.font.MeasureString(text);
                    var textLoc = new Vector2((game.GraphicsDevice.Viewport.Width - textSize.X) / 2f, (game.GraphicsDevice.Viewport.Height - textSize.Y) / 2f);
                    spriteBatch.Draw(blankTex, new Rectangle((int)textLoc.X - 4, (int)textLoc.Y - 4, (int)textSize.X + 4, (int)textSize.Y + 4), Color.Black);
                    spriteBatch.DrawString(GameValues.font, text, textLoc, Color.White);
                }
                spriteBatch.End();
            }
        }

        protected override void DrawBeginningTip()
        {
            string text = bossName + " FIGHT!";
            var textSize = GameValues.font.MeasureString(text);
            // Placed at 40 percent of the free vertical space, above centre, with the same black
            // backing as the other banners.
            var textLoc = new Vector2((game.GraphicsDevice.Viewport.Width - textSize.X) / 2f, (game.GraphicsDevice.Viewport.Height - textSize.Y) * 0.4f);
            spriteBatch.Draw(blankTex, new Rectangle((int)textLoc.X - 4, (int)textLoc.Y - 4, (int)textSize.X + 4, (int)textSize.Y + 4), Color.Black);
            spriteBatch.DrawString(GameValues.font, text, textLoc, Color.White);
        }
    }
}
