// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System;
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// A button that raises <see cref="OnClick"/> when pressed and released on it.
    /// </summary>
    public class ButtonControl : UIControl
    {
        private bool m_Pressed;

        public event EventHandler OnClick;

        public ButtonControl (UIControl parent) : base (parent)
        {
        }

        /// <summary>
        /// Sizes the button to its text.
        /// </summary>
        public void ResizeToLabel ()
        {
            Size size = Font.MeasureString (Text);
            SetSize (size.Width + 16, size.Height + 8);
        }

        public override void OnMouseDown (int x, int y)
        {
            m_Pressed = true;
        }

        public override void OnMouseUp (int x, int y)
        {
            bool click = m_Pressed && Enabled && IsHit (x, y);
            m_Pressed = false;
            if (click)
            {
                OnClick?.Invoke (this, EventArgs.Empty);
            }
        }

        protected override void Draw ()
        {
            Fill (m_Pressed ? Colors.Applied.ClickedColor : Colors.Applied.BoxBackground);
            DrawBorder (Colors.Applied.BorderColor);
            DrawTextCentred (Text);
        }
    }
}
