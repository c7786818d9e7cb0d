// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LITSgraphic.UI
{
    /// <summary>
    /// Draws the control tree, its open drop-down list and dialogs, and hands them the form's
    /// mouse and keyboard.
    /// </summary>
    public static class UserInterface
    {
        private static UIControl m_CurrentControl;
        private static readonly List<FormControl> m_Dialogs = new List<FormControl> ();
        private static UIControl m_Focused;
        private static GraphicFont m_FontsA;
        private static Form m_Form;
        private static Point m_MousePosition;
        private static DropDownListControl m_OpenList;
        private static UIControl m_Pressed;
        private static GraphicFont m_StandardFont;

        public static GraphicFont StandardFont { get => m_StandardFont; set => m_StandardFont = value; }

        /// <summary>
        /// Gets/sets the small font.
        /// </summary>
        public static GraphicFont FontsA { get => m_FontsA; set => m_FontsA = value; }

        /// <summary>
        /// Gets/sets the root of the control tree.
        /// </summary>
        public static UIControl CurrentControl { get => m_CurrentControl; set => m_CurrentControl = value; }

        /// <summary>
        /// Gets the open dialogs, the topmost last.
        /// </summary>
        internal static List<FormControl> Dialogs => m_Dialogs;

        internal static UIControl Focused => m_Focused;

        internal static Point MousePosition => m_MousePosition;

        /// <summary>
        /// Gets/sets the drop-down list whose items are shown.
        /// </summary>
        internal static DropDownListControl OpenList { get => m_OpenList; set => m_OpenList = value; }

        /// <summary>
        /// Hands the form's mouse and keyboard to the controls.
        /// </summary>
        public static void Init (Form form)
        {
            m_Form = form;
            form.MouseDown += OnMouseDown;
            form.MouseMove += OnMouseMove;
            form.MouseUp += OnMouseUp;
            form.KeyPress += OnKeyPress;
        }

        /// <summary>
        /// Takes the form's mouse and keyboard from the controls.
        /// </summary>
        public static void Deinit ()
        {
            if (m_Form != null)
            {
                m_Form.MouseDown -= OnMouseDown;
                m_Form.MouseMove -= OnMouseMove;
                m_Form.MouseUp -= OnMouseUp;
                m_Form.KeyPress -= OnKeyPress;
                m_Form = null;
            }
            m_Focused = null;
            m_OpenList = null;
            m_Pressed = null;
        }

        /// <summary>
        /// Draws the control tree, then the open drop-down list and the dialogs on top.
        /// </summary>
        public static void Render ()
        {
            m_Dialogs.RemoveAll (dialog => !dialog.Visible);
            m_CurrentControl?.Render ();
            m_OpenList?.DrawList ();
            foreach (FormControl dialog in m_Dialogs.ToArray ())
            {
                dialog.Render ();
            }
        }

        private static UIControl FindHit (int x, int y)
        {
            for (int i = m_Dialogs.Count - 1; i >= 0; i--)
            {
                UIControl hit = m_Dialogs[i].Visible ? m_Dialogs[i].FindHit (x, y) : null;
                if (hit != null)
                {
                    return hit;
                }
            }
            return m_CurrentControl?.FindHit (x, y);
        }

        private static void OnMouseDown (object sender, MouseEventArgs e)
        {
            if (m_OpenList != null)
            {
                DropDownListControl list = m_OpenList;
                m_OpenList = null;
                if (list.OnListMouseDown (e.X, e.Y))
                {
                    return;
                }
            }

            m_Pressed = m_Focused = FindHit (e.X, e.Y);
            m_Pressed?.OnMouseDown (e.X, e.Y);
        }

        private static void OnMouseMove (object sender, MouseEventArgs e)
        {
            m_MousePosition = e.Location;
            m_CurrentControl?.MouseMoveAll (e.X, e.Y);
            foreach (FormControl dialog in m_Dialogs.ToArray ())
            {
                if (dialog.Visible)
                {
                    dialog.MouseMoveAll (e.X, e.Y);
                }
            }
        }

        /// <summary>
        /// Hands the release to the control under the mouse, and to the one pressed where that is another.
        /// </summary>
        private static void OnMouseUp (object sender, MouseEventArgs e)
        {
            UIControl pressed = m_Pressed;
            UIControl hit = FindHit (e.X, e.Y);
            m_Pressed = null;
            if (pressed != null && pressed != hit)
            {
                pressed.OnMouseUp (e.X, e.Y);
            }
            hit?.OnMouseUp (e.X, e.Y);
        }

        private static void OnKeyPress (object sender, KeyPressEventArgs e)
        {
            m_Focused?.OnKeyPress (e.KeyChar);
        }
    }
}
