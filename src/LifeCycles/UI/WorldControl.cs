/*
 * Draws a World's texture scaled to the control and lets the user paint entities onto it with a
 * round or square brush. Mouse down paints at the cursor. While the button is held, each move
 * paints along the straight line from the last mouse position, so fast strokes leave no gaps.
 * Leaving the control or releasing the button ends the stroke. All painting goes through
 * DoMousePaint, which maps control coordinates to world cells and writes fresh entity copies under
 * the lock World uses for ticking.
 */
using LifeCycles.Game;
using LifeCycles.Game.Entities;
using LITSgraphic.Tools;
using LITSgraphic.UI;
using LITScore.Helpers;
using System;
using System.Drawing;
using System.Linq;
using Entity = LifeCycles.Game.Entity;

namespace LifeCycles.UI
{
    /// <summary>
    /// A <see cref="UIControl"/>-based class for displaying the world and allowing paint on it
    /// while it's running.
    /// </summary>
    public class WorldControl : UIControl
    {
        /// <summary>
        /// Brush radius in world cells when painting; OnMouseMove also uses it as the spacing, in
        /// mouse pixels, between painted points.
        /// </summary>
        protected float m_BrushSize = 12;

        /// <summary>
        /// Entity class name passed to World.CreateEntity; a name that yields no entity makes the
        /// brush write null and erase cells.
        /// </summary>
        protected string m_BrushType;
        protected bool m_IsBrushRound = true;
        /// <summary>
        /// Last mouse position, in the same space as X and Y; used for the brush outline and as the
        /// start of the next stroke segment.
        /// </summary>
        private int m_LastMouseX;
        private int m_LastMouseY;
        private bool m_MouseDown;
        protected World m_RenderSource;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public WorldControl (UIControl parent) : base (parent)
        {
        }

        /// <summary>
        /// Gets/sets the <see cref="World" /> which is displayed by this
        /// <see cref="WorldControl"/>.
        /// </summary>
        public World RenderSource { get => m_RenderSource; set => m_RenderSource = value; }

        /// <summary>
        /// Gets/sets the size of the paint brush. Is twice the real size of it.
        /// </summary>
        public float BrushSize { get => m_BrushSize; set => m_BrushSize = value; }

        /// <summary>
        /// Gets/sets the name of the class to use when spawning new entities.
        /// Must derive from <see cref="Entity"/> base class.
        /// </summary>
        public string BrushType { get => m_BrushType; set => m_BrushType = value; }

        /// <summary>
        /// Gets/sets whether the paint brush should be drawn round or square.
        /// </summary>
        public bool IsBrushRound { get => m_IsBrushRound; set => m_IsBrushRound = value; }

        public override bool Enabled => this.m_RenderSource != null;

        public override void Render ()
        {
            base.Render ();

            if (m_RenderSource != null) {
                Sprite.Draw2D (m_RenderSource.Texture, X + 1, Y + 1, Width, Height, Color.White);

                if (IsHit (m_LastMouseX, m_LastMouseY)) {
                    // Converts the brush radius from world cells to control pixels; e.g. a
                    // 400-pixel control over a 200-cell world doubles 12 to 24.
                    float bz = m_BrushSize * (Width / (float) m_RenderSource.Width);

                    // The round brush is marked by two crossing segments, paired the same way as
                    // the square's four edges below.
                    if (this.IsBrushRound) {
                        Vector2 dot1 = new Vector2 (m_LastMouseX - bz, m_LastMouseY);
                        Vector2 dot2 = new Vector2 (m_LastMouseX + bz, m_LastMouseY);
                        Vector2 dot3 = new Vector2 (m_LastMouseX, m_LastMouseY - bz);
                        Vector2 dot4 = new Vector2 (m_LastMouseX, m_LastMouseY + bz);
                        Line.Draw2D (new Vector2[] { dot1, dot2, dot3, dot4 }, Color.White);
                    } else {
                        Vector2 dot1 = new Vector2 (m_LastMouseX - bz, m_LastMouseY - bz);
                        Vector2 dot2 = new Vector2 (m_LastMouseX + bz, m_LastMouseY + bz);
                        Vector2 dot3 = new Vector2 (m_LastMouseX + bz, m_LastMouseY - bz);
                        Vector2 dot4 = new Vector2 (m_LastMouseX - bz, m_LastMouseY + bz);
                        Line.Draw2D (new Vector2[] { dot1, dot3, dot3, dot2, dot2, dot4, dot4, dot1 }, Color.White);
                    }
                }
            } else {
                UserInterface.StandardFont.DrawString ("[no world]", X + (Width / 2) - 32,
                    Y + (Height / 2) - 16, Color.White);
            }

            base.DrawBorder (Color.White);
        }

        public override void OnMouseDown (int x, int y)
        {
            base.OnMouseDown (x, y);

            m_MouseDown = true;
            this.m_LastMouseX = x;
            this.m_LastMouseY = y;

            DoMousePaint (x, y);
        }

        public override void OnMouseMove (int x, int y)
        {
            base.OnMouseMove (x, y);

            if (m_MouseDown) {
                // Leaving the control ends the stroke, but the segment up to this point is still
                // painted.
                if (!this.IsHit (x, y)) {
                    m_MouseDown = false;
                }
                int startX = m_LastMouseX;
                int startY = m_LastMouseY;

                int endX = x, endY = y;
                int dx = endX - startX;
                int dy = endY - startY;

                float curX = startX;
                float curY = startY;
                float steps = Math.Max (Math.Abs (dx), Math.Abs (dy));
                if (steps == 0)
                    steps = 1;

                float stepSize = this.BrushSize;
                // Each step moves BrushSize pixels along the major axis; e.g. dx 30, dy 0 and
                // BrushSize 12 paint at start, +12 and +24, then +36 overshoots and stops, leaving
                // the end to the next segment.
                float sdx = ((dx * stepSize) / steps);
                float sdy = ((dy * stepSize) / steps);

                do {
                    DoMousePaint ((int) Math.Round (curX), (int) Math.Round (curY));
                    curX += sdx;
                    curY += sdy;

                    // Stops once either coordinate passes the segment's far end; with no movement
                    // or a zero brush size both steps are zero and the loop paints once.
                    if ((((sdx < 0 && curX < Math.Min (startX, endX)) || (sdx >= 0 && curX > Math.Max (startX, endX)))
                        || ((sdy < 0 && curY < Math.Min (startY, endY)) || (sdy >= 0 && curY > Math.Max (startY, endY)))))
                        break;

                } while (!(sdx == 0 && sdy == 0));
            }

            this.m_LastMouseX = x;
            this.m_LastMouseY = y;
        }

        public override void OnMouseUp (int x, int y)
        {
            base.OnMouseUp (x, y);

            this.m_MouseDown = false;
        }

        /// <summary>
        /// Sets the <see cref="World"/> which shall be displayed by this <see cref="WorldControl"/>.
        /// </summary>
        /// <param name="w"></param>
        public void SetWorld (World w)
        {
            this.m_RenderSource = w;
        }

        public void DoMousePaint (int x, int y)
        {
            if (m_RenderSource == null) return;

            x -= this.X;
            y -= this.Y;

            // Integer scaling to world cells; e.g. X 10, Width 400, world width 200 and mouse x
            // 110 give cell 50.
            x = x * m_RenderSource.Width / Width;
            y = y * m_RenderSource.Height / Height;

            // One prototype is created per call, and each cell gets its own copy from Instance.
            var brush = m_RenderSource.CreateEntity (this.BrushType);

            int intBsize = (int) Math.Round (this.BrushSize);
            // World.OnTick locks this same array, so a paint never interleaves with a tick.
            lock (m_RenderSource.Objects) {
                for (int i = x - intBsize; i <= x + intBsize; i++) {
                    if (i < 0 || i >= m_RenderSource.Width) continue;

                    for (int j = y - intBsize; j <= y + intBsize; j++) {
                        if (j < 0 || j >= m_RenderSource.Height) continue;

                        if (m_IsBrushRound) {
                            if (Utils.GetDistance (new PointF (i, j), new PointF (x, y)) > m_BrushSize)
                                continue;
                        }

                        var pos = this.m_RenderSource[i, j];

                        // Brushes implementing ILiving are only placed on empty cells or on cells
                        // that also implement ILiving.
                        if (brush is ILiving && pos != null && !(pos is ILiving)) continue;

                        m_RenderSource[i, j] = brush?.Instance ();
                    }
                }
            }
        }
    }
}
