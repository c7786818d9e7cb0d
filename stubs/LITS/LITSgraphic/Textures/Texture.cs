// Stand-in for the LITS engine (LITSgraphic), which can't be had: written for LifeCycles from its callers.
using System.Drawing;

namespace LITSgraphic.Textures
{
    /// <summary>
    /// An image that a renderer draws.
    /// </summary>
    public class Texture
    {
        private readonly Bitmap m_Image;

        internal Texture (Bitmap image)
        {
            m_Image = image;
        }

        internal Bitmap Image => m_Image;
    }
}
