// Stand-in for the LITS engine (LITSgraphic), which can't be had: written for LifeCycles from its callers.
using System.Drawing;
using System.Windows.Forms;
using LITSgraphic.Textures;

namespace LITSgraphic
{
    /// <summary>
    /// Draws the frames of the <see cref="GraphicEngine"/> into a form.
    /// </summary>
    public interface IGraphicRenderer
    {
        /// <summary>
        /// Starts drawing into the form; throws where the renderer can't run.
        /// </summary>
        void Init (Form form);

        /// <summary>
        /// Stops drawing and releases what the renderer holds.
        /// </summary>
        void Deinit ();

        /// <summary>
        /// Starts a frame the size of the form's client area, cleared to the colour.
        /// </summary>
        void BeginFrame (Color clearColor);

        /// <summary>
        /// Shows the frame in the form.
        /// </summary>
        void EndFrame ();

        /// <summary>
        /// Creates an empty texture.
        /// </summary>
        Texture CreateTexture (string name, Size size);

        /// <summary>
        /// Gets a <see cref="Graphics"/> that draws into the texture, or null where it can't;
        /// the caller disposes it, then calls <see cref="ReleaseGraphics"/>.
        /// </summary>
        Graphics GetGraphics (Texture texture);

        /// <summary>
        /// Hands back a texture taken with <see cref="GetGraphics"/>.
        /// </summary>
        void ReleaseGraphics (Texture texture);

        /// <summary>
        /// Creates a font that draws through this renderer.
        /// </summary>
        GraphicFont GenerateFont (string family, int size, bool bold, bool italic);

        void FillRectangle (Rectangle rect, Color color);

        void DrawRectangle (Rectangle rect, Color color);

        void DrawLine (PointF from, PointF to, Color color);

        /// <summary>
        /// Draws the texture scaled into the rectangle, its colours multiplied by the given one.
        /// </summary>
        void DrawTexture (Texture texture, Rectangle rect, Color color);

        void DrawString (GraphicFont font, string text, int x, int y, Color color);
    }
}
