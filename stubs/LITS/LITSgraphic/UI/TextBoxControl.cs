// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System;
using System.Drawing;
using LITScore.EventArg;

namespace LITSgraphic.UI
{
    /// <summary>
    /// A box of text that a click focuses and typing edits while it is enabled.
    /// </summary>
    public class TextBoxControl : UIControl
    {
        /// <summary>
        /// Raised for each typed edit; a handler may refuse the new text.
        /// </summary>
        public event EventHandler<ValidationEventArgs> OnValidation;

        public TextBoxControl (UIControl parent) : base (parent)
        {
            SetSize (100, 21);
        }

        /// <summary>
        /// Refuses any text that holds other than digits.
        /// </summary>
        public static void NumberValidation (object sender, ValidationEventArgs args)
        {
            foreach (char c in args.Text)
            {
                if (c < '0' || c > '9')
                {
                    args.Valid = false;
                }
            }
        }

        /// <summary>
        /// Gets the text as it is shown.
        /// </summary>
        protected virtual string DisplayText => Text;

        internal override void OnKeyPress (char c)
        {
            if (!Enabled || (char.IsControl (c) && c != '\b'))
            {
                return;
            }

            string text = c != '\b' ? Text + c : Text.Substring (0, Math.Max (0, Text.Length - 1));
            ValidationEventArgs args = new ValidationEventArgs (text);
            OnValidation?.Invoke (this, args);
            if (args.Valid)
            {
                Text = text;
            }
        }

        protected override void Draw ()
        {
            bool focused = UserInterface.Focused == this;
            Fill (Colors.Applied.BoxBackground);
            DrawBorder (focused ? Colors.Applied.FocusedColor : Colors.Applied.BorderColor);
            string text = DisplayText + (focused && Enabled ? "|" : "");
            Font.DrawString (text, X + 3, Y + (Height - Font.Height) / 2, TextColor);
        }
    }
}
