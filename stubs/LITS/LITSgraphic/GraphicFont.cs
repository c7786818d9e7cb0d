// Stand-in for the LITS engine (LITSgraphic), which can't be had: written for LifeCycles from its callers.
using System.Drawing;

namespace LITSgraphic
{
    /// <summary>
    /// A font made by an <see cref="IGraphicRenderer"/>, drawing through it.
    /// </summary>
    public class GraphicFont
    {
        private static readonly Graphics m_Measure = Graphics.FromImage (new Bitmap (1, 1));

        private readonly Font m_Font;
        private readonly IGraphicRenderer m_Renderer;

        internal GraphicFont (IGraphicRenderer renderer, Font font)
        {
            m_Renderer = renderer;
            m_Font = font;
        }

        internal Font Font => m_Font;

        /// <summary>
        /// Gets the height of a line.
        /// </summary>
        internal int Height => m_Font.Height;

        /// <summary>
        /// Draws text, of several lines where it holds line breaks.
        /// </summary>
        public void DrawString (string text, int x, int y, Color color)
        {
            m_Renderer.DrawString (this, text, x, y, color);
        }

        /// <summary>
        /// Gets the size that the text takes when drawn.
        /// </summary>
        internal Size MeasureString (string text)
        {
            return text.Length == 0 ? Size.Empty : Size.Ceiling (m_Measure.MeasureString (text, m_Font));
        }
    }
}
