/*
 * Central store for sound effects and songs. Init loads them through the game's content manager
 * and keeps the game so PlaySound can read the viewport width, so Init must run before any
 * PlaySound call. Songs go through MediaPlayer, either looping or played once. Effects play at
 * full volume and normal pitch, with a left-right pan taken from the x position on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace KraataAttack {
    public static class SoundManager {
        private static Game _game;

        public static List<SoundEffect> HitSounds { get; set; }
        public static SoundEffect Shoot { get; set; }
        public static SoundEffect EnemyShoot { get; set; }
        public static SoundEffect ToaHit { get; set; }
        public static SoundEffect Boom { get; set; }
        public static SoundEffect OneUp { get; set; }
        public static SoundEffect BossAttack { get; set; }
        public static Song GameOverMusic { get; set; }
        public static Song InGameMusic { get; set; }
        public static Song TitleScreenMusic { get; set; }
        public static Song BossFightMusic { get; set; }

        public static void Init(Game game) {
            HitSounds = new List<SoundEffect>();
            HitSounds.Add(game.Content.Load<SoundEffect>(@"Sounds\hit1"));
            HitSounds.Add(game.Content.Load<SoundEffect>(@"Sounds\hit2"));
            Shoot = game.Content.Load<SoundEffect>(@"Sounds\fireblast");
            EnemyShoot = game.Content.Load<SoundEffect>(@"Sounds\rahkshiblast");
            ToaHit = game.Content.Load<SoundEffect>(@"Sounds\toahit");
            Boom = game.Content.Load<SoundEffect>(@"Sounds\hit3");
            BossAttack = game.Content.Load<SoundEffect>(@"Sounds\bossattack");

            GameOverMusic = game.Content.Load<Song>(@"Music\GameOver");
            TitleScreenMusic = game.Content.Load<Song>(@"Music\TitleScreen");
            BossFightMusic = game.Content.Load<Song>(@"Music\bossfight");

            _game = game;
        }

        public static void PlayLoop(Song song) {
            // Passing null stops whatever song is playing, which is how callers silence the music.
            if (song == null) {
                MediaPlayer.Stop();
            } else {
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(song);
            }
        }

        public static void PlaySong(Song song) {
            MediaPlayer.IsRepeating = false;
            MediaPlayer.Play(song);
        }

        public static void PlaySound(SoundEffect sound, Vector2 position) {
            // Maps x from 0 to the viewport width onto a pan of -1 to 1, so the centre of the
            // screen gives 0. A position off screen pans to the nearer edge.
            float panningRate = MathHelper.Clamp(MathHelper.Lerp(-1f, 1f, position.X / _game.GraphicsDevice.Viewport.Width), -1f, 1f);
            // With an 800 pixel viewport, x = 200 gives 0.25 and a pan of -0.5. x = 1000 gives
            // 1.5, which lerps to 2 and is clamped to 1.
            sound.Play(1f, 0f, panningRate);
        }

        public static SoundEffect RandomHitSound {
            get {
                // Next's upper bound is exclusive, so every loaded hit sound can be picked and no
                // index past the end is used.
                return HitSounds[RandomHelper.Random.Next(0, HitSounds.Count)];
            }
        }
    }
}
