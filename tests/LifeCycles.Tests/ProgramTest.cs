using System;
using System.Drawing;
using System.Linq;
using LifeCycles;
using LifeCycles.Forms;
using LifeCycles.Game;
using LITScore;
using LITSDLL_GRAPHIC_GDI;
using LITSgraphic;
using LITSgraphic.UI;
using Xunit;

// The program keeps its state in static fields: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace LifeCycles.Tests
{
    /// <summary>
    /// Starts the program's window, renderer and UI as <see cref="Program.RunEngine"/> and
    /// <see cref="Program.DoMainloop"/> do, without the loop, and puts them away after the test.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        protected readonly MainForm m_Form = new MainForm ();
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the settings from
        /// before the test, which Dispose puts back.
        /// </summary>
        private readonly Settings m_Settings = Settings.Current;

        protected ProgramTest ()
        {
            Settings.Current = new Settings ();
            m_Form.ClientSize = new Size (800, 600);
            m_Form.Show ();

            Program.World = new World (256, 256);
            Program.Renderer = null;
            Program.Renderer = new GDIGraphicRenderer ();
            GraphicEngine.Init (Program.Renderer, m_Form);
            UserInterface.StandardFont = GraphicEngine.Renderer.GenerateFont ("Arial", 10, false, false);
            UserInterface.FontsA = GraphicEngine.Renderer.GenerateFont ("Arial", 8, false, false);
            Program.CreateUI (m_Form);
            Program.Profiler = new Profiler ();

            // DoMainloop's render handler hands the world to the view each frame.
            Program.WorldControl.SetWorld (Program.World);
        }

        public void Dispose ()
        {
            // UserInterface keeps its tree, dialogs and form hooks in static fields, so they are
            // cleared here or the next test would see them.
            UserInterface.Deinit ();
            UserInterface.CurrentControl = null;
            UserInterface.Dialogs.Clear ();
            GraphicEngine.Deinit ();
            m_Form.Dispose ();
            Settings.Current = m_Settings;
        }

        /// <summary>
        /// Draws a frame the way DoMainloop's render handler does.
        /// </summary>
        protected static void RenderFrame ()
        {
            GraphicEngine.OnRender += delegate (IGraphicRenderer r)
            {
                Program.WorldControl.SetWorld (Program.World);
                Program.World.UpdateTexture (r);
                UserInterface.Render ();
            };
            GraphicEngine.Render ();
        }

        /// <summary>
        /// Finds the first control of the type with the text, depth first.
        /// </summary>
        protected static T Find<T> (UIControl root, string text) where T : UIControl
        {
            if (root is T && root.Text == text)
            {
                return (T) root;
            }
            // Select is lazy, so the search stops at the first match, depth first; null when no
            // control matches.
            return root.Controls.Select (c => Find<T> (c, text)).FirstOrDefault (c => c != null);
        }

        protected static T Find<T> (string text) where T : UIControl
        {
            return Find<T> (UserInterface.CurrentControl, text);
        }

        /// <summary>
        /// Gets the control that follows the one with the text in the same parent, as a slider follows its label.
        /// </summary>
        protected static T After<T> (UIControl parent, string text) where T : UIControl
        {
            // ElementAt(1) of the run that starts at the matching control gives the control right
            // after it. It throws when the text is missing or its control is last, and the cast
            // throws when the next control is of another type.
            return (T) parent.Controls.SkipWhile (c => c.Text != text).ElementAt (1);
        }

        /// <summary>
        /// Presses and releases the mouse on the control, at dx pixels from its left edge.
        /// </summary>
        protected static void Click (UIControl control, int dx = -1)
        {
            // A negative dx, the default, presses the middle: a control at X 100 and 60 wide gets
            // x 130. The control is called directly, without UserInterface's hit test.
            int x = control.X + (dx < 0 ? control.Width / 2 : dx);
            int y = control.Y + control.Height / 2;
            control.OnMouseDown (x, y);
            control.OnMouseUp (x, y);
        }

        /// <summary>
        /// Gets the open dialog with the title.
        /// </summary>
        protected static FormControl Dialog (string title)
        {
            // Dialogs lists the topmost last, so this gives the topmost match, or null when none
            // is open.
            return UserInterface.Dialogs.LastOrDefault (d => d.Visible && d.Text == title);
        }
    }
}
