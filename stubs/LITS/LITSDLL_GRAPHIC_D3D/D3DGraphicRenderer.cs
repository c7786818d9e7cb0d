// Stand-in for the LITS engine (LITSDLL_GRAPHIC_D3D), which can't be had: Direct3D doesn't exist here,
// so this renderer is a plain stand-in that draws through the GDI+ renderer.
using System.Drawing;
using System.Windows.Forms;
using LITSDLL_GRAPHIC_GDI;
using LITSgraphic;
using LITSgraphic.Textures;

namespace LITSDLL_GRAPHIC_D3D
{
    /// <summary>
    /// The Direct3D renderer's place, drawing each frame through a <see cref="GDIGraphicRenderer"/>.
    /// </summary>
    public class D3DGraphicRenderer : IGraphicRenderer
    {
        private readonly GDIGraphicRenderer m_Gdi = new GDIGraphicRenderer ();

        public void Init (Form form) => m_Gdi.Init (form);

        public void Deinit () => m_Gdi.Deinit ();

        public void BeginFrame (Color clearColor) => m_Gdi.BeginFrame (clearColor);

        public void EndFrame () => m_Gdi.EndFrame ();

        public Texture CreateTexture (string name, Size size) => m_Gdi.CreateTexture (name, size);

        public Graphics GetGraphics (Texture texture) => m_Gdi.GetGraphics (texture);

        public void ReleaseGraphics (Texture texture) => m_Gdi.ReleaseGraphics (texture);

        public GraphicFont GenerateFont (string family, int size, bool bold, bool italic) => m_Gdi.GenerateFont (family, size, bold, italic);

        public void FillRectangle (Rectangle rect, Color color) => m_Gdi.FillRectangle (rect, color);

        public void DrawRectangle (Rectangle rect, Color color) => m_Gdi.DrawRectangle (rect, color);

        public void DrawLine (PointF from, PointF to, Color color) => m_Gdi.DrawLine (from, to, color);

        public void DrawTexture (Texture texture, Rectangle rect, Color color) => m_Gdi.DrawTexture (texture, rect, color);

        public void DrawString (GraphicFont font, string text, int x, int y, Color color) => m_Gdi.DrawString (font, text, x, y, color);
    }
}
