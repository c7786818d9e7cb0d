using System.Windows.Forms;

namespace LifeCycles.Forms
{
    /// <summary>
    /// The main program window.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public MainForm ()
        {
            // Applies the fixed tool-window size, double buffering and centered start position
            // from the designer.
            this.InitializeComponent ();
        }
    }
}
