// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System;
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// A box that a click checks and unchecks, with its text beside it.
    /// </summary>
    public class CheckBoxControl : UIControl
    {
        private const int BoxSize = 13;

        private bool m_IsChecked;

        /// <summary>
        /// Raised when <see cref="IsChecked"/> changes, by click or by code.
        /// </summary>
        public event EventHandler OnCheckChanged;

        public CheckBoxControl (UIControl parent) : base (parent)
        {
            SetSize (BoxSize, BoxSize);
        }

        public bool IsChecked
        {
            get => m_IsChecked;
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    OnCheckChanged?.Invoke (this, EventArgs.Empty);
                }
            }
        }

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                Size size = Font.MeasureString (Text);
                SetSize (BoxSize + (size.Width > 0 ? size.Width + 4 : 0), Math.Max (BoxSize, size.Height));
            }
        }

        public override void OnMouseDown (int x, int y)
        {
            IsChecked = !IsChecked;
        }

        protected override void Draw ()
        {
            Rectangle box = new Rectangle (X, Y + (Height - BoxSize) / 2, BoxSize - 1, BoxSize - 1);
            GraphicEngine.Renderer.FillRectangle (box, Colors.Applied.BoxBackground);
            if (m_IsChecked)
            {
                GraphicEngine.Renderer.FillRectangle (new Rectangle (box.X + 3, box.Y + 3, BoxSize - 6, BoxSize - 6), Colors.Applied.FocusedColor);
            }
            GraphicEngine.Renderer.DrawRectangle (box, Colors.Applied.BorderColor);
            Font.DrawString (Text, X + BoxSize + 4, Y + (Height - Font.MeasureString (Text).Height) / 2, TextColor);
        }
    }
}
