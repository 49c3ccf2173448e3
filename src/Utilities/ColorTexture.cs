using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Utilities {
    class ColorTexture {
        public static Texture2D Create(GraphicsDevice graphicsDevice) {
            return Create(graphicsDevice, 1, 1, default(Color));
        }

        public static Texture2D Create(GraphicsDevice graphicsDevice, Color color) {
            return Create(graphicsDevice, 1, 1, color);
        }

        /// <summary>
        /// Fills the texture with color at full alpha, so the alpha of color is dropped.
        /// </summary>
        public static Texture2D Create(GraphicsDevice graphicsDevice, int width, int height, Color color) {
            //initialize a texture
            Texture2D texture = new Texture2D(graphicsDevice, width, height, false, SurfaceFormat.Color);

            //the array holds the color for each pixel in the texture
            Color[] data = new Color[width * height];
            for(int i = 0; i < data.Length; ++i) {
                // Building from ToVector3 drops the alpha channel, so the pixel comes out opaque.
                data[i] = new Color(color.ToVector3()); // reset the alpha
            }

            //set the color
            texture.SetData(data);

            return texture;
        }
    }
}
