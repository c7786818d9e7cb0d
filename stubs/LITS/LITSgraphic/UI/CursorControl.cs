// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// The engine's own mouse cursor.
    /// </summary>
    public class CursorControl : UIControl
    {
        public CursorControl (UIControl parent) : base (parent)
        {
        }

        /// <summary>
        /// Draws an arrow at the mouse.
        /// </summary>
        public override void Render ()
        {
            PointF tip = UserInterface.MousePosition;
            GraphicEngine.Renderer.DrawLine (tip, new PointF (tip.X, tip.Y + 14), Colors.Applied.TextColor);
            GraphicEngine.Renderer.DrawLine (tip, new PointF (tip.X + 10, tip.Y + 10), Colors.Applied.TextColor);
            GraphicEngine.Renderer.DrawLine (new PointF (tip.X, tip.Y + 14), new PointF (tip.X + 10, tip.Y + 10), Colors.Applied.TextColor);
        }
    }
}
