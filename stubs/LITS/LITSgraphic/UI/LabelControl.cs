// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// Text, of one or more lines, sized to fit it.
    /// </summary>
    public class LabelControl : UIControl
    {
        public LabelControl (UIControl parent) : base (parent)
        {
        }

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                Size size = Font.MeasureString (Text);
                SetSize (size.Width, size.Height);
            }
        }

        protected override void Draw ()
        {
            Font.DrawString (Text, X, Y, TextColor);
        }
    }
}
