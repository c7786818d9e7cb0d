// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// The base of all controls: a rectangle in its parent that draws itself and its children
    /// and takes the mouse.
    /// </summary>
    public class UIControl
    {
        private readonly List<UIControl> m_Controls = new List<UIControl> ();
        private bool m_Enabled = true;
        private GraphicFont m_Font;
        private int m_Height;
        private UIControl m_Parent;
        private int m_RelX;
        private int m_RelY;
        private string m_Text = "";
        private bool m_Visible = true;
        private int m_Width;

        /// <summary>
        /// Raised each frame before the control is drawn.
        /// </summary>
        public event EventHandler OnRender;

        /// <summary>
        /// Creates a control in the parent; with parent null it stands loose until it is placed.
        /// </summary>
        public UIControl (UIControl parent)
        {
            if (parent != null)
            {
                SetParent (parent);
            }
        }

        /// <summary>
        /// Gets the left edge on the form.
        /// </summary>
        public int X => (m_Parent == null ? 0 : m_Parent.X) + m_RelX;

        /// <summary>
        /// Gets the top edge on the form.
        /// </summary>
        public int Y => (m_Parent == null ? 0 : m_Parent.Y) + m_RelY;

        /// <summary>
        /// Gets the left edge in the parent.
        /// </summary>
        public int RelX => m_RelX;

        /// <summary>
        /// Gets the top edge in the parent.
        /// </summary>
        public int RelY => m_RelY;

        public int Width { get => m_Width; set => SetSize (value, Height); }

        public virtual int Height => m_Height;

        public bool Visible { get => m_Visible; set => m_Visible = value; }

        public virtual bool Enabled { get => m_Enabled; set => m_Enabled = value; }

        public virtual string Text { get => m_Text; set => m_Text = value ?? ""; }

        /// <summary>
        /// Gets/sets the font, <see cref="UserInterface.StandardFont"/> where none is set.
        /// </summary>
        public GraphicFont Font { get => m_Font ?? UserInterface.StandardFont; set => m_Font = value; }

        public IReadOnlyList<UIControl> Controls => m_Controls;

        /// <summary>
        /// Gets the colour of the text: the theme's, or its border colour while disabled.
        /// </summary>
        protected Color TextColor => Enabled ? Colors.Applied.TextColor : Colors.Applied.BorderColor;

        /// <summary>
        /// Sets the location in the parent.
        /// </summary>
        public void SetLocation (int x, int y)
        {
            m_RelX = x;
            m_RelY = y;
        }

        public virtual void SetSize (int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// Places this control right of the other one, tops aligned, moved by dx and dy.
        /// </summary>
        public void PlaceTR (UIControl other, int dx, int dy)
        {
            SetLocation (other.RelX + other.Width + dx, other.RelY + dy);
        }

        /// <summary>
        /// Places this control below the other one, lefts aligned, moved by dx and dy.
        /// </summary>
        public void PlaceBL (UIControl other, int dx, int dy)
        {
            SetLocation (other.RelX + dx, other.RelY + other.Height + dy);
        }

        /// <summary>
        /// Tells whether the point on the form lies in this control.
        /// </summary>
        public bool IsHit (int x, int y)
        {
            return x >= X && y >= Y && x < X + Width && y < Y + Height;
        }

        public void DrawBorder (Color color)
        {
            GraphicEngine.Renderer.DrawRectangle (new Rectangle (X, Y, Width - 1, Height - 1), color);
        }

        /// <summary>
        /// Draws the control, then its visible children.
        /// </summary>
        public virtual void Render ()
        {
            OnRender?.Invoke (this, EventArgs.Empty);
            Draw ();
            for (int i = 0; i < m_Controls.Count; i++)
            {
                if (m_Controls[i].Visible)
                {
                    m_Controls[i].Render ();
                }
            }
        }

        public virtual void OnMouseDown (int x, int y)
        {
        }

        public virtual void OnMouseMove (int x, int y)
        {
        }

        public virtual void OnMouseUp (int x, int y)
        {
        }

        /// <summary>
        /// Takes a typed character while this control has the focus.
        /// </summary>
        internal virtual void OnKeyPress (char c)
        {
        }

        /// <summary>
        /// Draws the control itself, without its children.
        /// </summary>
        protected virtual void Draw ()
        {
        }

        protected void Fill (Color color)
        {
            GraphicEngine.Renderer.FillRectangle (new Rectangle (X, Y, Width, Height), color);
        }

        protected void DrawTextCentred (string text)
        {
            Size size = Font.MeasureString (text);
            Font.DrawString (text, X + (Width - size.Width) / 2, Y + (Height - size.Height) / 2, TextColor);
        }

        /// <summary>
        /// Moves this control into the parent.
        /// </summary>
        internal void SetParent (UIControl parent)
        {
            m_Parent?.m_Controls.Remove (this);
            m_Parent = parent;
            parent.m_Controls.Add (this);
        }

        /// <summary>
        /// Finds the topmost visible, enabled control under the point: the last drawn first.
        /// </summary>
        internal UIControl FindHit (int x, int y)
        {
            for (int i = m_Controls.Count - 1; i >= 0; i--)
            {
                UIControl hit = m_Controls[i].Visible ? m_Controls[i].FindHit (x, y) : null;
                if (hit != null)
                {
                    return hit;
                }
            }
            return Enabled && IsHit (x, y) ? this : null;
        }

        /// <summary>
        /// Hands a mouse move to this control and all its visible children.
        /// </summary>
        internal void MouseMoveAll (int x, int y)
        {
            OnMouseMove (x, y);
            for (int i = 0; i < m_Controls.Count; i++)
            {
                if (m_Controls[i].Visible)
                {
                    m_Controls[i].MouseMoveAll (x, y);
                }
            }
        }
    }
}
