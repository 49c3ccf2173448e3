using Microsoft.Xna.Framework;

namespace KraataAttack {
    /// <summary>
    /// A shadow kraata wearing the area's kraata sprite.
    /// </summary>
    public class KraataGameObject : ShadowKraataGameObject {
        public KraataGameObject(Game game, GameState state) : base(SpriteManager.Kraata, game, state) {
        }
    }
}
