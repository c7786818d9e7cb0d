// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System;
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// A header showing its text, and below it a <see cref="Panel"/> shown only while expanded;
    /// a click on the header folds or unfolds it.
    /// </summary>
    public class FoldablePanelControl : UIControl
    {
        private const int HeaderHeight = 22;

        private bool m_Expanded = true;
        private readonly PanelControl m_Panel;

        /// <summary>
        /// Raised when <see cref="Expanded"/> changes.
        /// </summary>
        public event EventHandler OnExpandChange;

        public FoldablePanelControl (UIControl parent) : base (parent)
        {
            m_Panel = new PanelControl (this);
            m_Panel.SetLocation (0, HeaderHeight);
        }

        /// <summary>
        /// Gets the content.
        /// </summary>
        public PanelControl Panel => m_Panel;

        public bool Expanded
        {
            get => m_Expanded;
            set
            {
                if (m_Expanded != value)
                {
                    m_Expanded = value;
                    m_Panel.Visible = value;
                    OnExpandChange?.Invoke (this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the height of the header, and of the content while expanded.
        /// </summary>
        public override int Height => HeaderHeight + (m_Expanded ? m_Panel.Height : 0);

        /// <summary>
        /// Sets the size of the whole, expanded.
        /// </summary>
        public override void SetSize (int width, int height)
        {
            base.SetSize (width, height);
            m_Panel.SetSize (width, Math.Max (0, height - HeaderHeight));
        }

        public override void OnMouseDown (int x, int y)
        {
            if (y < Y + HeaderHeight)
            {
                Expanded = !m_Expanded;
            }
        }

        protected override void Draw ()
        {
            Rectangle header = new Rectangle (X, Y, Width, HeaderHeight);
            GraphicEngine.Renderer.FillRectangle (header, Colors.Applied.ForeColor);
            GraphicEngine.Renderer.DrawRectangle (new Rectangle (X, Y, Width - 1, HeaderHeight - 1), Colors.Applied.BorderColor);
            Font.DrawString ((m_Expanded ? "- " : "+ ") + Text, X + 6, Y + (HeaderHeight - Font.Height) / 2, TextColor);
        }
    }
}
