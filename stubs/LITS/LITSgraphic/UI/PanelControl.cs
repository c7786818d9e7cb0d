// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System;
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// A container with a background. Its <see cref="UIControl.Text"/> isn't drawn.
    /// </summary>
    public class PanelControl : UIControl
    {
        private Color m_BackgroundColor = Color.Empty;

        public PanelControl (UIControl parent) : base (parent)
        {
        }

        /// <summary>
        /// Gets/sets the background, the theme's window background where it is empty.
        /// </summary>
        public Color BackgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }

        /// <summary>
        /// Fits the panel to its children with a padding of 8.
        /// </summary>
        public void ResizeToMinimum ()
        {
            ResizeToMinimum (0, 8);
        }

        /// <summary>
        /// Fits the panel to its children plus padding, at least width wide; width -1 keeps the width.
        /// </summary>
        public void ResizeToMinimum (int width, int padding)
        {
            int right = 0;
            int bottom = 0;
            foreach (UIControl control in Controls)
            {
                right = Math.Max (right, control.RelX + control.Width + padding);
                bottom = Math.Max (bottom, control.RelY + control.Height + padding);
            }
            SetSize (width == -1 ? Width : Math.Max (width, right), bottom);
        }

        protected override void Draw ()
        {
            Color color = m_BackgroundColor.IsEmpty ? Colors.Applied.WindowBackground : m_BackgroundColor;
            if (color.A > 0)
            {
                Fill (color);
            }
        }
    }
}
