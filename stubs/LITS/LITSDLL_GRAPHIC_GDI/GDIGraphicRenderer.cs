// Stand-in for the LITS engine (LITSDLL_GRAPHIC_GDI), which can't be had: written for LifeCycles
// from its callers. It draws for real with GDI+ (System.Drawing).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using LITSgraphic;
using LITSgraphic.Textures;

namespace LITSDLL_GRAPHIC_GDI
{
    /// <summary>
    /// Draws each frame with GDI+ into a back buffer and shows it in the form's client area.
    /// </summary>
    public class GDIGraphicRenderer : IGraphicRenderer
    {
        private Bitmap m_BackBuffer;
        private Form m_Form;
        private Graphics m_Graphics;

        public void Init (Form form)
        {
            m_Form = form;
            m_Form.Paint += OnPaint;
        }

        public void Deinit ()
        {
            m_Form.Paint -= OnPaint;
            m_BackBuffer?.Dispose ();
            m_BackBuffer = null;
        }

        public void BeginFrame (Color clearColor)
        {
            Size size = new Size (Math.Max (1, m_Form.ClientSize.Width), Math.Max (1, m_Form.ClientSize.Height));
            if (m_BackBuffer == null || m_BackBuffer.Size != size)
            {
                m_BackBuffer?.Dispose ();
                m_BackBuffer = new Bitmap (size.Width, size.Height);
            }

            m_Graphics = Graphics.FromImage (m_BackBuffer);
            m_Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            m_Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            m_Graphics.Clear (clearColor);
        }

        public void EndFrame ()
        {
            m_Graphics.Dispose ();
            m_Graphics = null;
            m_Form.Invalidate ();
        }

        public Texture CreateTexture (string name, Size size)
        {
            return new Texture (new Bitmap (size.Width, size.Height, PixelFormat.Format32bppArgb));
        }

        public Graphics GetGraphics (Texture texture)
        {
            return Graphics.FromImage (texture.Image);
        }

        public void ReleaseGraphics (Texture texture)
        {
            // GDI+ draws straight into the texture's bitmap: there is nothing to hand back.
        }

        public GraphicFont GenerateFont (string family, int size, bool bold, bool italic)
        {
            FontStyle style = (bold ? FontStyle.Bold : FontStyle.Regular) | (italic ? FontStyle.Italic : FontStyle.Regular);
            return new GraphicFont (this, new Font (family, size, style, GraphicsUnit.Point));
        }

        public void FillRectangle (Rectangle rect, Color color)
        {
            using (SolidBrush brush = new SolidBrush (color))
            {
                m_Graphics.FillRectangle (brush, rect);
            }
        }

        public void DrawRectangle (Rectangle rect, Color color)
        {
            using (Pen pen = new Pen (color))
            {
                m_Graphics.DrawRectangle (pen, rect);
            }
        }

        public void DrawLine (PointF from, PointF to, Color color)
        {
            using (Pen pen = new Pen (color))
            {
                m_Graphics.DrawLine (pen, from, to);
            }
        }

        public void DrawTexture (Texture texture, Rectangle rect, Color color)
        {
            ColorMatrix tint = new ColorMatrix ();
            tint.Matrix00 = color.R / 255f;
            tint.Matrix11 = color.G / 255f;
            tint.Matrix22 = color.B / 255f;
            tint.Matrix33 = color.A / 255f;
            using (ImageAttributes attributes = new ImageAttributes ())
            {
                attributes.SetColorMatrix (tint);
                m_Graphics.DrawImage (texture.Image, rect, 0, 0, texture.Image.Width, texture.Image.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        public void DrawString (GraphicFont font, string text, int x, int y, Color color)
        {
            using (SolidBrush brush = new SolidBrush (color))
            {
                m_Graphics.DrawString (text, font.Font, brush, x, y);
            }
        }

        /// <summary>
        /// Shows the last frame whenever the form is painted.
        /// </summary>
        private void OnPaint (object sender, PaintEventArgs e)
        {
            if (m_BackBuffer != null)
            {
                e.Graphics.DrawImageUnscaled (m_BackBuffer, 0, 0);
            }
        }
    }
}
