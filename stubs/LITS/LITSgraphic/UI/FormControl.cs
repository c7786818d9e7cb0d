// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System;
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// A dialog window over the user interface: a title bar with an [X] that closes it, and its content.
    /// </summary>
    public class FormControl : UIControl
    {
        private const int TitleHeight = 20;

        private FormControl () : base (null)
        {
        }

        /// <summary>
        /// Shows a dialog holding the text.
        /// </summary>
        public static FormControl ShowDialog (string title, string text)
        {
            PanelControl panel = new PanelControl (null);
            LabelControl label = new LabelControl (panel);
            label.SetLocation (8, 8);
            label.Text = text;
            panel.ResizeToMinimum ();
            return ShowDialog (title, panel);
        }

        /// <summary>
        /// Shows a dialog holding the control, sized to fit and centred on the user interface.
        /// Setting <see cref="UIControl.Visible"/> false closes it.
        /// </summary>
        public static FormControl ShowDialog (string title, UIControl content)
        {
            FormControl dialog = new FormControl ();
            dialog.Text = title;
            content.SetParent (dialog);
            content.SetLocation (0, TitleHeight);
            dialog.SetSize (Math.Max (content.Width, dialog.Font.MeasureString (title).Width + TitleHeight + 16), TitleHeight + content.Height);

            UIControl root = UserInterface.CurrentControl;
            dialog.SetLocation ((root.Width - dialog.Width) / 2, (root.Height - dialog.Height) / 2);
            UserInterface.Dialogs.Add (dialog);
            return dialog;
        }

        private Rectangle CloseBox => new Rectangle (X + Width - TitleHeight, Y, TitleHeight, TitleHeight);

        public override void OnMouseDown (int x, int y)
        {
            if (CloseBox.Contains (x, y))
            {
                Visible = false;
            }
        }

        protected override void Draw ()
        {
            Fill (Colors.Applied.WindowBackground);
            GraphicEngine.Renderer.FillRectangle (new Rectangle (X, Y, Width, TitleHeight), Colors.Applied.ForeColor);
            Font.DrawString (Text, X + 6, Y + (TitleHeight - Font.Height) / 2, TextColor);
            Font.DrawString ("X", CloseBox.X + 5, Y + (TitleHeight - Font.Height) / 2, TextColor);
            DrawBorder (Colors.Applied.BorderColor);
        }
    }
}
