// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// Shows the chosen item; a click opens the list of items, below it or above it.
    /// </summary>
    public class DropDownListControl : UIControl
    {
        private bool m_DropUp;
        private readonly List<string> m_Items = new List<string> ();

        /// <summary>
        /// Raised when <see cref="Text"/> changes.
        /// </summary>
        public event EventHandler OnTextChanged;

        public DropDownListControl (UIControl parent) : base (parent)
        {
            SetSize (100, 21);
        }

        /// <summary>
        /// Gets/sets whether the list opens above the control.
        /// </summary>
        public bool DropUp { get => m_DropUp; set => m_DropUp = value; }

        public List<string> Items => m_Items;

        public override string Text
        {
            get => base.Text;
            set
            {
                if (base.Text != (value ?? ""))
                {
                    base.Text = value;
                    OnTextChanged?.Invoke (this, EventArgs.Empty);
                }
            }
        }

        private int ItemHeight => Font.Height + 4;

        private Rectangle ListBounds
        {
            get
            {
                int height = m_Items.Count * ItemHeight;
                return new Rectangle (X, m_DropUp ? Y - height : Y + Height, Width, height);
            }
        }

        public override void OnMouseDown (int x, int y)
        {
            UserInterface.OpenList = this;
        }

        /// <summary>
        /// Takes a click while the list is open: an item becomes the text. Tells whether
        /// the click was on the list or the control.
        /// </summary>
        internal bool OnListMouseDown (int x, int y)
        {
            Rectangle list = ListBounds;
            if (list.Contains (x, y))
            {
                Text = m_Items[(y - list.Y) / ItemHeight];
                return true;
            }
            return IsHit (x, y);
        }

        /// <summary>
        /// Draws the open list, the item under the mouse lit.
        /// </summary>
        internal void DrawList ()
        {
            Rectangle list = ListBounds;
            for (int i = 0; i < m_Items.Count; i++)
            {
                Rectangle item = new Rectangle (list.X, list.Y + i * ItemHeight, list.Width, ItemHeight);
                GraphicEngine.Renderer.FillRectangle (item, item.Contains (UserInterface.MousePosition) ? Colors.Applied.Light : Colors.Applied.BoxBackground);
                Font.DrawString (m_Items[i], item.X + 3, item.Y + 2, TextColor);
            }
            GraphicEngine.Renderer.DrawRectangle (new Rectangle (list.X, list.Y, list.Width - 1, list.Height - 1), Colors.Applied.BorderColor);
        }

        protected override void Draw ()
        {
            Fill (Colors.Applied.BoxBackground);
            DrawBorder (Colors.Applied.BorderColor);
            Font.DrawString (Text, X + 3, Y + (Height - Font.Height) / 2, TextColor);
            Font.DrawString (m_DropUp ? "▲" : "▼", X + Width - 16, Y + (Height - Font.Height) / 2, TextColor);
        }
    }
}
