/*
 * Holds the shared textures and sets the in-game music for the chosen character. For each asset,
 * Init first tries the character's own LevelData folder and, if that load throws, uses the common
 * content path instead. Init must run before states and bosses read these properties.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System;

namespace KraataAttack
{
    public static class SpriteManager
    {
        public static Texture2D Toa { get; set; }
        public static Texture2D PlayerBlast { get; set; }
        public static Texture2D Kraata { get; set; }
        public static Texture2D Rahkshi { get; set; }
        public static Texture2D RahkshiBlast { get; set; }
        public static Texture2D Backdrop { get; set; }

        public static Texture2D BossTarakava { get; set; }
        public static Texture2D BossMuaka { get; set; }
        public static Texture2D BossNuijaga { get; set; }
        public static Texture2D BossKanera { get; set; }

        public static void Init(PlayerCharacter character, Game game)
        {
            Toa = LoadTexture<Texture2D>(game, character, "Sprites\\toa");
            PlayerBlast = LoadTexture<Texture2D>(game, character, "Sprites\\blast");
            Kraata = LoadTexture<Texture2D>(game, character, "Sprites\\kraata");
            Rahkshi = LoadTexture<Texture2D>(game, character, "Sprites\\rahkshi");
            RahkshiBlast = LoadTexture<Texture2D>(game, character, "Sprites\\rahkshiblast");
            Backdrop = LoadTexture<Texture2D>(game, character, "Backdrops\\backdrop");
            
            BossTarakava = LoadTexture<Texture2D>(game, character, "Sprites\\tarakava");
            BossMuaka = LoadTexture<Texture2D>(game, character, "Sprites\\muaka");
            BossNuijaga = LoadTexture<Texture2D>(game, character, "Sprites\\nuijaga");
            BossKanera = LoadTexture<Texture2D>(game, character, "Sprites\\kanera");

            try
            {
                // Music falls back the same way as the textures; an error in the fallback load is
                // not caught.
                SoundManager.InGameMusic = game.Content.Load<Song>("LevelData\\" + GetFolderName(character) + "\\Music\\bgmusic");
            }
            catch (Exception)
            {
                SoundManager.InGameMusic = game.Content.Load<Song>("Music\\bgmusic");
            }
        }

        public static T LoadTexture<T>(Game game, PlayerCharacter character, string path)
        {
            try
            {
                // For ONUA and "Sprites\\toa", the first attempt is
                // "LevelData\\onua\\Sprites\\toa"; any exception moves the load to the shared
                // path.
                return game.Content.Load<T>("LevelData\\" + GetFolderName(character) + "\\" + path);
            }
            catch (Exception)
            {
                return game.Content.Load<T>(path);
            }
        }

        public static string GetFolderName(PlayerCharacter character)
        {
            switch (character)
            {
                case PlayerCharacter.TAHU: return "tahu";
                case PlayerCharacter.ONUA: return "onua";
                case PlayerCharacter.POHATU: return "pohatu";
                case PlayerCharacter.GALI: return "gali";
                case PlayerCharacter.LEWA: return "lewa";
                case PlayerCharacter.KOPAKA: return "kopaka";
            }
            // Any value not matched above maps to the "toa" folder.
            return "toa";
        }
    }
}
