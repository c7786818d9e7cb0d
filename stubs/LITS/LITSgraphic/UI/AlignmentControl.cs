// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
namespace LITSgraphic.UI
{
    /// <summary>
    /// Stacks its visible children.
    /// </summary>
    public class AlignmentControl : UIControl
    {
        private const int Spacing = 4;

        private eAlignMode m_Align = eAlignMode.VerticalUp;
        private bool m_AutoAlign;

        /// <summary>
        /// How the children are stacked.
        /// </summary>
        public enum eAlignMode
        {
            /// <summary>
            /// From the top down, each under the one before.
            /// </summary>
            VerticalUp
        }

        public AlignmentControl (UIControl parent) : base (parent)
        {
        }

        public eAlignMode Align { get => m_Align; set => m_Align = value; }

        /// <summary>
        /// Gets/sets whether the children are stacked anew each frame, so that they stay
        /// stacked as they fold, unfold, show and hide.
        /// </summary>
        public bool AutoAlign { get => m_AutoAlign; set => m_AutoAlign = value; }

        /// <summary>
        /// Stacks the visible children from the top down.
        /// </summary>
        public void Realign ()
        {
            int y = 0;
            foreach (UIControl control in Controls)
            {
                if (control.Visible)
                {
                    control.SetLocation (0, y);
                    y += control.Height + Spacing;
                }
            }
        }

        public override void Render ()
        {
            if (m_AutoAlign)
            {
                Realign ();
            }
            base.Render ();
        }
    }
}
