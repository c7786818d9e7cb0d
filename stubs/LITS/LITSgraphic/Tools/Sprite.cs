// Stand-in for the LITS engine (LITSgraphic), which can't be had: written for LifeCycles from its callers.
using System.Drawing;
using LITSgraphic.Textures;

namespace LITSgraphic.Tools
{
    /// <summary>
    /// Draws textures.
    /// </summary>
    public static class Sprite
    {
        /// <summary>
        /// Draws the texture scaled into the rectangle, its colours multiplied by the given one.
        /// </summary>
        public static void Draw2D (Texture texture, int x, int y, int width, int height, Color color)
        {
            GraphicEngine.Renderer.DrawTexture (texture, new Rectangle (x, y, width, height), color);
        }
    }
}
