/*
 * Declares the player-character choices, including a NULL member, and one static font that any
 * code in the game can read.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace KraataAttack
{
    public enum PlayerCharacter { TAHU, ONUA, POHATU, GALI, LEWA, KOPAKA, NULL };

    public static class GameValues
    {
        /// <summary>
        /// Static and never set here, so it stays null until some code assigns it.
        /// </summary>
        public static SpriteFont font;
    }
}
