// Stand-in for the LITS engine (LITSgraphic), which can't be had: written for LifeCycles from its callers.
using System.Drawing;

namespace LITSgraphic.Tools
{
    /// <summary>
    /// Draws lines.
    /// </summary>
    public static class Line
    {
        /// <summary>
        /// Draws the points in pairs, each pair one line.
        /// </summary>
        public static void Draw2D (Vector2[] points, Color color)
        {
            for (int i = 0; i + 1 < points.Length; i += 2)
            {
                GraphicEngine.Renderer.DrawLine (new PointF (points[i].X, points[i].Y), new PointF (points[i + 1].X, points[i + 1].Y), color);
            }
        }
    }
}
