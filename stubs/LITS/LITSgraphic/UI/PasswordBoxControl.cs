// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
namespace LITSgraphic.UI
{
    /// <summary>
    /// A <see cref="TextBoxControl"/> that shows its text as '*'.
    /// </summary>
    public class PasswordBoxControl : TextBoxControl
    {
        public PasswordBoxControl (UIControl parent) : base (parent)
        {
        }

        protected override string DisplayText => new string ('*', Text.Length);
    }
}
