/*
 * Starts the application, opens the main window, builds an in-engine user interface and then runs
 * a combined simulation and render loop until the window closes. Static fields hold the shared
 * state: the current world, the world view control, the renderer, the profiler and the tick
 * interval. UI callbacks change this state and the loop reads it every round. Assigning a new
 * renderer while one is already set raises a restart flag; the loop then exits, shuts the graphic
 * engine down, and DoMainloop calls itself to start again on the same form with the existing
 * controls. Worlds are stored as two consecutive binary-serialized objects, the world followed by
 * the current settings, and loading one rebuilds the whole UI.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;

using LITScore;
using LITScore.Helpers;
using LITScore.Consoles;

using LITSgraphic;
using LITSgraphic.UI;
using LITSgraphic.Tools;

using LITSDLL_GRAPHIC_D3D;
using LITSDLL_GRAPHIC_GDI;

using LifeCycles.Forms;
using LifeCycles.Game;
using LifeCycles.Game.Entities;
using LifeCycles.UI;

namespace LifeCycles
{
    public static class Program
    {
        /// <summary>
        /// Free text appended to the debug label on every frame; it is set through the Debug
        /// property.
        /// </summary>
        private static string m_Debug = "";
        /// <summary>
        /// Whether the engine draws its own cursor. Only SetCursor changes it, so the system
        /// cursor's Show and Hide calls stay paired.
        /// </summary>
        private static bool m_EngineCursor = false;
        /// <summary>
        /// Profiler of the running main loop. A new one is created on each entry to DoMainloop, and
        /// the debug label reads its latest result.
        /// </summary>
        private static Profiler m_Profiler = null;
        /// <summary>
        /// Renderer handed to GraphicEngine.Init; replacing it through the Renderer property makes
        /// the main loop restart.
        /// </summary>
        private static IGraphicRenderer m_Renderer = null;
        /// <summary>
        /// Ends the current main loop so DoMainloop can re-enter with a new renderer. While it is
        /// still set at the top of DoMainloop, the startup information dialog is skipped.
        /// </summary>
        private static bool m_RestartLoop = false;
        /// <summary>
        /// The "[Test]" panel, kept here so the Test Mode checkbox can show and hide it.
        /// </summary>
        private static UIControl m_TestPanel = null;
        /// <summary>
        /// Target length of one loop round in milliseconds. The System slider overwrites it with 50
        /// when the UI is built.
        /// </summary>
        private static int m_TickInterval = 10;
        /// <summary>
        /// World that is ticked and drawn; Generate and LoadWorld replace it.
        /// </summary>
        private static World m_World = null;
        /// <summary>
        /// View that displays the world and holds the brush settings; CreateUI creates a new one
        /// each time it runs.
        /// </summary>
        private static WorldControl m_WorldControl = null;

        public static World World
        {
            get { return m_World; }
            set { m_World = value; }
        }

        public static Profiler Profiler
        {
            get { return m_Profiler; }
            set { m_Profiler = value; }
        }

        public static WorldControl WorldControl
        {
            get { return m_WorldControl; }
            set { m_WorldControl = value; }
        }

        public static IGraphicRenderer Renderer
        {
            get { return m_Renderer; }
            set
            {
                // A restart is requested only when a renderer replaces an existing one. The first
                // assignment in RunEngine happens while the field is still null, so it does not
                // set the flag, and assigning null never does.
                if (m_Renderer != null && value != null)
                {
                    m_RestartLoop = true;
                }

                m_Renderer = value;
            }
        }

        /// <summary>
        /// Read on every loop round to work out how long to sleep.
        /// </summary>
        public static int TickInterval
        {
            get { return m_TickInterval; }
            set { m_TickInterval = value; }
        }

        public static string Debug
        {
            get { return m_Debug; }
            set { m_Debug = value; }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment, which the open and save file dialogs
        /// used by the Load and Save buttons depend on.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Core, log and config are set up before the engine starts. They are torn down in
            // reverse order only after RunEngine returns, which happens once the window has closed
            // and the loop has ended.
            Core.Init();
            Log.Open("lc.log", false);
            Config.Load("lc.cfg");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            RunEngine();

            Log.Close();
            Core.Deinit();
        }

        public static void RunEngine()
        {
            // Defaults for the window size and graphic options; the width and height are read
            // right after to size the form's client area.
            CVars.SetDefault("graphic.width", 800);
            CVars.SetDefault("graphic.height", 600);
            CVars.SetDefault("graphic.fullscreen", false);
            CVars.SetDefault("graphic.clearcolor", "black");

            MainForm form = new MainForm();
            form.ClientSize = new Size(CVars.GetInt("graphic.width"), CVars.GetInt("graphic.height"));
            // The form is shown and its messages pumped once, so the window exists before the
            // graphic engine is attached to it in DoMainloop.
            form.Show();
            Application.DoEvents();

            // The world must exist before CreateUI runs, because CreateUI reads its Width and
            // ObjectCount.
            m_World = new World(256, 256);
            Renderer = new GDIGraphicRenderer();

            // DoMainloop returns only after the last restart has finished, because restarts
            // recurse inside it, so the form is disposed exactly once at the very end.
            using (form)
            {
                DoMainloop(form);
            }
        }

        /// <summary>
        /// Sets up the graphic engine for the current renderer, builds the UI on first entry, then
        /// ticks and renders until the form closes or a renderer switch requests a restart. After a
        /// restart request it deinitializes the engine and calls itself again.
        /// </summary>
        public static void DoMainloop(MainForm form)
        {
            // If the renderer cannot be initialized, a message is shown and the method returns;
            // RunEngine then disposes the form and Main shuts down.
            try
            {
                GraphicEngine.Init(Renderer, form);
            }
            catch (Exception e)
            {
                MessageBox.Show("Renderer is not supported!", "Error");
                return;
            }

            // Fonts are generated by the active renderer, so they are recreated on every entry,
            // including after a renderer switch.
            UserInterface.StandardFont = GraphicEngine.Renderer.GenerateFont("Arial", 10, false, false);
            UserInterface.FontsA = GraphicEngine.Renderer.GenerateFont("Arial", 8, false, false);

            // The control tree is built only when none exists, so a renderer restart keeps the
            // existing controls and their values.
            if (UserInterface.CurrentControl == null)
            {
                CreateUI(form);
            }

            // Holds the previous round's profiler result, which sets the next round's wait; the
            // first round waits based on an empty result.
            ProfilerResult res = ProfilerResult.Empty;

            // Reapplies the stored cursor mode to the system cursor on each entry.
            SetCursor(m_EngineCursor);
            // The render handler below draws this control explicitly after the rest of the UI, and
            // only while the engine cursor is on.
            CursorControl cCursor = new CursorControl(UserInterface.CurrentControl);
            cCursor.Visible = false;

            // The view is pointed at m_World every frame because Generate and LoadWorld replace
            // the world without telling the view. Drawing order is world texture, then UI, then
            // cursor on top.
            GraphicEngine.OnRender += delegate(IGraphicRenderer r)
            {
                m_WorldControl.SetWorld(m_World);
                if (m_World != null)
                {
                    m_World.UpdateTexture(r);
                }
                UserInterface.Render();
                if (m_EngineCursor)
                {
                    cCursor.Render();
                }
            };

            // On the first start the flag is false and the hint dialog appears. After a renderer
            // switch the flag is still true here, so the dialog is skipped.
            if (!m_RestartLoop)
            {
                FormControl.ShowDialog("Information", @"Please note that CPU Usage depends most on the size of the world and entity count. 

You can increase the refresh rate by going into the 'System' menu, 
which, of course, increases the cpu usage.

To get better performance, try using the D3D Renderer! 
You may also try to avoid spamming Water, as it needs much CPU Usage. 

The checkbox in the topleft corner toggles 
between the normal and a small mode of this window.");
                }

            // A new profiler is made for this run of the loop and published through the Profiler
            // property for the debug label.
            Profiler prof = m_Profiler = new Profiler();

            // Clears the flag that caused this re-entry; otherwise the loop below would exit at
            // once.
            m_RestartLoop = false;
            // Runs until the form is hidden or closed, or until a renderer assignment sets the
            // restart flag.
            while (form.Visible && !m_RestartLoop)
            {
                prof.StartRound("Loop");

                if (m_World != null)
                {
                    prof.StartSubprofiler("World");
                    m_World.OnTick();
                    prof.EndSubprofiler("World");
                }

                prof.StartSubprofiler("Render");
                GraphicEngine.Render();
                // DoEvents pumps window messages, so input and every UI callback run here, inside
                // the loop. These include the callbacks that close the form or switch the renderer
                // and so end the loop.
                Thread.Sleep(0);
                Application.DoEvents();
                prof.EndSubprofiler("Render");

                prof.StartSubprofiler("Wait");
                // Sleeps for whatever remains of the tick interval after the previous round's
                // measured time. For example, with TickInterval 50 and NeededTime 30.7, the cast
                // gives 30 and the wait is 20 ms. With NeededTime 70 the difference is negative,
                // and Math.Max clamps the wait to 0.
                Thread.Sleep(Math.Max(0, TickInterval - (int)res.NeededTime));
                prof.EndSubprofiler("Wait");

                // Kept for the next round's wait calculation; the debug label reads the same
                // result through Profiler.Result.
                res = prof.EndRound();
            }

            // The engine is shut down whichever way the loop ended; a restart then initializes it
            // again from scratch.
            GraphicEngine.Deinit();

            // The new renderer is already stored by the Renderer setter, so re-entering with the
            // same form brings the loop back on it. Each switch nests one more call.
            if (m_RestartLoop)
            {
                DoMainloop(form);
            }
        }

        /// <summary>
        /// Changes the system cursor only on a real switch. Windows counts show and hide calls, so
        /// repeating Hide without a matching Show would leave the pointer hidden.
        /// </summary>
        public static void SetCursor(bool engine)
        {
            if (!engine)
            {
                if (m_EngineCursor)
                {
                    Cursor.Show();
                }
                m_EngineCursor = false;
                return;
            }
            if (!m_EngineCursor)
            {
                Cursor.Hide();
            }
            m_EngineCursor = true;
        }

        /// <summary>
        /// Reads the world and then the settings, in the same order SaveWorld writes them. The
        /// custom binder decides which types the stored type names resolve to.
        /// </summary>
        public static void LoadWorld(string file)
        {
            FileStream s = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryFormatter f = new BinaryFormatter();
            f.Binder = new WorldBinder();

            m_World = (World)f.Deserialize(s);
            Settings.Current = (Settings)f.Deserialize(s);

            s.Close();
            // Rebuilding the UI makes the sliders pick up the loaded settings and the scale list
            // pick its default from the loaded world.
            CreateUI(GraphicEngine.Form);
        }

        /// <summary>
        /// Builds the whole control tree inside one full-window container and finishes by calling
        /// UserInterface.Init. Any existing UI is deinitialized and dropped first, so calling this
        /// again, as LoadWorld does, replaces everything.
        /// </summary>
        public static void CreateUI(Form form)
        {
            if (UserInterface.CurrentControl != null)
            {
                UserInterface.Deinit();
                UserInterface.CurrentControl = null;
            }
            PanelControl cContainer = new PanelControl(null);
            cContainer.BackgroundColor = Color.Transparent;
            cContainer.SetLocation(0, 0);
            // The root panel covers the whole client area; every other control is its child,
            // directly or through the side panel.
            cContainer.SetSize(form.ClientSize.Width, form.ClientSize.Height);
            UserInterface.CurrentControl = cContainer;

            // World view at 16,16 with size 512x512; its center, 272,272, is the point the scale
            // dropdown recenters on.
            WorldControl cWorldControl = m_WorldControl = new WorldControl(cContainer);
            cWorldControl.SetLocation(16, 16);
            cWorldControl.SetSize(512, 512);

            ButtonControl cQuit = new ButtonControl(cContainer);
            cQuit.Text = "Quit";
            cQuit.ResizeToLabel();
            // Quit sits at the bottom left with a 16 px margin. Each later button is chained to
            // the right of the one before it with PlaceTR, using gaps of 10, 32 and 64 px.
            cQuit.SetLocation(16, form.ClientSize.Height - cQuit.Height - 16);
            cQuit.OnClick += delegate (object sender, EventArgs args)
            {
                form.Close();
            };

            ButtonControl cReset = new ButtonControl(cContainer);
            cReset.Text = "Reset";
            cReset.ResizeToLabel();
            cReset.PlaceTR(cQuit, 10, 0);
            cReset.OnClick += delegate (object sender, EventArgs args)
            {
                // Reset restarts the whole process through Application.Restart instead of
                // rebuilding the world in place.
                Application.Restart();
            };

            ButtonControl cLoad = new ButtonControl(cContainer);
            cLoad.Text = "Load";
            cLoad.ResizeToLabel();
            cLoad.PlaceTR(cReset, 32, 0);
            // A new load dialog is built on every click. The text box shows only the file name and
            // is disabled, while the full path is stored in the panel's Text for the OK handler.
            cLoad.OnClick += delegate (object sender, EventArgs args)
            {
                PanelControl loadPanel = new PanelControl(null);
                loadPanel.SetSize(330, 44);

                LabelControl loadLabel = new LabelControl(loadPanel);
                loadLabel.SetLocation(10, 8);
                loadLabel.Text = "File: ";

                TextBoxControl loadFile = new TextBoxControl(loadPanel);
                loadFile.PlaceTR(loadLabel, 10, -2);
                loadFile.Text = "";
                loadFile.Enabled = false;
                loadFile.SetSize(130, loadFile.Height);

                ButtonControl loadBrowse = new ButtonControl(loadPanel);
                loadBrowse.Text = "Browse";
                loadBrowse.ResizeToLabel();
                loadBrowse.PlaceTR(loadFile, 10, -2);
                loadBrowse.OnClick += delegate (object browseSender, EventArgs browseArgs)
                {
                    OpenFileDialog dialog = new OpenFileDialog();
                    dialog.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                    dialog.Filter = "LC Worlds (*.lcw)|*.lcw";
                    dialog.CheckFileExists = true;
                    if (dialog.ShowDialog(form) == DialogResult.OK)
                    {
                        loadFile.Text = Path.GetFileName(dialog.FileName);
                        // The panel's Text serves as storage for the full path chosen in the
                        // dialog.
                        loadPanel.Text = dialog.FileName;
                    }
                };

                // Declared before the OK handler so its closure can hide the dialog; the variable
                // is filled by the ShowDialog call at the end of this handler.
                FormControl dialogForm = null;
                ButtonControl loadOK = new ButtonControl(loadPanel);
                loadOK.Text = "Load";
                loadOK.ResizeToLabel();
                loadOK.PlaceTR(loadBrowse, 10, 0);
                loadOK.OnClick += delegate (object okSender, EventArgs okArgs)
                {
                    // If no file was chosen, the path is empty and File.Exists returns false, so
                    // that case also shows the error.
                    if (!File.Exists(loadPanel.Text))
                    {
                        FormControl.ShowDialog("Error", "File does not exist!");
                        return;
                    }

                    // LoadWorld replaces the world and settings and rebuilds the main UI;
                    // afterwards this dialog is hidden and a confirmation is shown.
                    LoadWorld(loadPanel.Text);
                    dialogForm.Visible = false;
                    FormControl.ShowDialog("Sucess", "World has been loaded!");
                };

                loadPanel.ResizeToMinimum();
                dialogForm = FormControl.ShowDialog("Load World", loadPanel);
            };

            ButtonControl cSave = new ButtonControl(cContainer);
            cSave.Text = "Save";
            cSave.ResizeToLabel();
            cSave.PlaceTR(cLoad, 10, 0);
            // Mirrors the load dialog. OK only checks that a path was chosen, and SaveWorld opens
            // it with FileMode.Create, so an existing file is overwritten.
            cSave.OnClick += delegate (object sender, EventArgs args)
            {
                PanelControl savePanel = new PanelControl(null);
                savePanel.SetSize(330, 44);

                LabelControl saveLabel = new LabelControl(savePanel);
                saveLabel.SetLocation(10, 8);
                saveLabel.Text = "File: ";

                TextBoxControl saveFile = new TextBoxControl(savePanel);
                saveFile.PlaceTR(saveLabel, 10, -2);
                saveFile.Text = "";
                saveFile.Enabled = false;
                saveFile.SetSize(130, saveFile.Height);

                ButtonControl saveBrowse = new ButtonControl(savePanel);
                saveBrowse.Text = "Browse";
                saveBrowse.ResizeToLabel();
                saveBrowse.PlaceTR(saveFile, 10, -2);
                saveBrowse.OnClick += delegate (object browseSender, EventArgs browseArgs)
                {
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                    dialog.Filter = "LC Worlds (*.lcw)|*.lcw";
                    if (dialog.ShowDialog(form) == DialogResult.OK)
                    {
                        saveFile.Text = Path.GetFileName(dialog.FileName);
                        savePanel.Text = dialog.FileName;
                    }
                };

                FormControl dialogForm = null;
                ButtonControl saveOK = new ButtonControl(savePanel);
                saveOK.Text = "Save";
                saveOK.ResizeToLabel();
                saveOK.PlaceTR(saveBrowse, 10, 0);
                saveOK.OnClick += delegate (object okSender, EventArgs okArgs)
                {
                    if (string.IsNullOrEmpty(savePanel.Text))
                    {
                        FormControl.ShowDialog("Error", "Please specify a file name!");
                        return;
                    }

                    SaveWorld(savePanel.Text);
                    dialogForm.Visible = false;
                    FormControl.ShowDialog("Sucess", "World has been saved!");
                };

                savePanel.ResizeToMinimum();
                dialogForm = FormControl.ShowDialog("Save World", savePanel);
            };

            ButtonControl cAbout = new ButtonControl(cContainer);
            cAbout.Text = "About";
            cAbout.ResizeToLabel();
            cAbout.PlaceTR(cSave, 64, 0);
            cAbout.OnClick += delegate (object sender, EventArgs args)
            {
                // The About text ends with the engine version string returned by
                // Core.GetVersionString.
                FormControl.ShowDialog("About LC", @"LifeCycles (© 2008 Rowan Alder)
----------------------------------

LifeCycles is a Test Application which makes
use of the LITS Engine (Currently © Rowan Alder, Quill Harrow).

----------------------------------

" + Core.GetVersionString());
            };

            LabelControl cScale = new LabelControl(cContainer);
            cScale.Text = "Scale: ";
            cScale.PlaceTR(cAbout, 64, 3);

            // Scale choices for the world view. "Worldsize" shows the world at its own dimensions;
            // the other entries give a square size in pixels.
            DropDownListControl bcResize = new DropDownListControl(cContainer);
            bcResize.PlaceTR(cScale, 10, -2);
            bcResize.SetSize(128, bcResize.Height);
            bcResize.DropUp = true;
            bcResize.Items.Add("Worldsize");
            bcResize.Items.Add("512x512");
            bcResize.Items.Add("256x256");
            bcResize.Items.Add("128x128");
            bcResize.Items.Add("64x64");

            bcResize.OnTextChanged += delegate (object sender, EventArgs args)
            {
                int size = 0;
                // -1 marks "use the world's own size". Otherwise the text before the 'x' is
                // parsed, so "128x128" becomes "128" and then 128.
                if (bcResize.Text == "Worldsize")
                {
                    size = -1;
                }
                else
                {
                    size = Utils.ParseI(bcResize.Text.Remove(bcResize.Text.IndexOf('x')));
                }

                int x = size == -1 ? m_World.Width : size;
                int y = size == -1 ? m_World.Height : size;
                m_WorldControl.SetSize(x, y);
                // The view is kept centered on 272,272. For example, 128 gives a location of 272 -
                // 64 = 208 on both axes.
                m_WorldControl.SetLocation(272 - (x / 2), 272 - (y / 2));
            };
            // Starts on "Worldsize" when the world already holds objects, and on "512x512"
            // otherwise. Setting Text runs the handler above, so the view is sized right away.
            bcResize.Text = bcResize.Items[m_World.ObjectCount > 0 ? 0 : 1];

            // Captured by the checkbox handler to remember the window size before the compact mode
            // was entered.
            Size oldSize = Size.Empty;
            CheckBoxControl min = new CheckBoxControl(cContainer);
            min.Text = "";
            // Placed partly off the top-left corner; this is the compact-mode toggle mentioned in
            // the startup hint.
            min.SetLocation(-6, -6);
            min.OnCheckChanged += delegate (object sender, EventArgs args)
            {
                // Compact mode shrinks the client area to the view plus an 8 px margin on each
                // side, so a 512x512 view gives 528x528. It moves the view to 8,8 and keeps the
                // window on top.
                if (min.IsChecked)
                {
                    oldSize = form.ClientSize;
                    form.ClientSize = new Size(cWorldControl.Width + 16, cWorldControl.Height + 16);
                    cWorldControl.SetLocation(8, 8);
                    form.TopMost = true;
                }
                else
                {
                    form.ClientSize = oldSize;
                    form.TopMost = false;

                    // Setting a different text and then the old one forces the scale handler to
                    // run again even though the selection is unchanged. That recenters the view
                    // around 272,272 and undoes the 8,8 placement.
                    string text = bcResize.Text;
                    bcResize.Text = "1x1";
                    bcResize.Text = text;
                }
            };

            AlignmentControl align = new AlignmentControl(cContainer);
            align.SetLocation(542, 16);
            // The side panel spans from x=542, just right of the view's 16 + 512 + 14, to 16 px
            // before the form's outer width, and stacks its children vertically.
            align.SetSize(form.Width - 542 - 16, form.Height - align.Y - 128);
            align.Align = AlignmentControl.eAlignMode.VerticalUp;
            align.AutoAlign = true;

            // Accordion behaviour: when a panel expands, every other foldable panel except Debug
            // is collapsed. A collapsing panel fails the Expanded check, so the events raised by
            // those collapses do nothing. A sender that is not a foldable panel collapses all of
            // them except Debug.
            EventHandler f = delegate (object sender, EventArgs args)
            {
                FoldablePanelControl c = sender as FoldablePanelControl;
                if (c == null || c.Expanded)
                {
                    foreach (UIControl control in align.Controls)
                    {
                        FoldablePanelControl panel = control as FoldablePanelControl;
                        if (panel != null && panel.Text != "Debug")
                        {
                            if (panel != c)
                            {
                                panel.Expanded = false;
                            }
                            else
                            {
                                panel.Expanded = true;
                            }
                        }
                    }
                }
            };

            // Debug is left out of the accordion; expanding or collapsing it only realigns the
            // side panel.
            FoldablePanelControl fDebug = new FoldablePanelControl(align);
            fDebug.Text = "Debug";
            fDebug.SetSize(align.Width, 260);
            fDebug.OnExpandChange += delegate (object sender, EventArgs args)
            {
                align.Realign();
            };

            LabelControl lDebug = new LabelControl(fDebug.Panel);
            lDebug.SetLocation(16, 8);
            // Refreshed on every render with the profiler summary, the Debug text and a frame rate
            // of 1000 / NeededTime. A 20 ms round shows 50 FPS, and a zero time is replaced by 1,
            // which shows 1000 FPS.
            lDebug.OnRender += delegate (object sender, EventArgs args)
            {
                lDebug.Font = UserInterface.FontsA;
                string fps = string.Format("{0:F0} FPS", 1000d / (Profiler.Result.NeededTime == 0 ? 1 : Profiler.Result.NeededTime));
                lDebug.Text = Profiler.Result.ToString() + "\r\n" + Debug + "\r\n" + fps;
                fDebug.Panel.ResizeToMinimum(-1, 6);
            };

            FoldablePanelControl fTest = new FoldablePanelControl(align);
            m_TestPanel = fTest;
            // Visible only when the TEST config variable is exactly "true"; the Test Mode checkbox
            // also toggles it.
            fTest.Visible = CVars.Get("TEST") == "true";
            fTest.OnExpandChange += f;
            fTest.Text = "[Test]";
            fTest.SetSize(form.Width - 542 - 16, 196);

            ButtonControl test = new ButtonControl(fTest.Panel);
            test.SetLocation(8, 8);
            test.Text = "H4xXx!";
            test.ResizeToLabel();
            test.OnClick += delegate (object sender, EventArgs args)
            {
                // Random.Next with int.MinValue and int.MaxValue yields any 32-bit value except
                // int.MaxValue, so each color, alpha included, is random. UpdateColors then
                // applies the changed theme.
                Colors.CurrentTheme.BorderColor = Color.FromArgb(Utils.Random.Next(int.MinValue, int.MaxValue));
                Colors.CurrentTheme.BoxBackground = Color.FromArgb(Utils.Random.Next(int.MinValue, int.MaxValue));
                Colors.CurrentTheme.ClickedColor = Color.FromArgb(Utils.Random.Next(int.MinValue, int.MaxValue));
                Colors.CurrentTheme.FocusedColor = Color.FromArgb(Utils.Random.Next(int.MinValue, int.MaxValue));
                Colors.CurrentTheme.ForeColor = Color.FromArgb(Utils.Random.Next(int.MinValue, int.MaxValue));
                Colors.CurrentTheme.Light = Color.FromArgb(Utils.Random.Next(int.MinValue, int.MaxValue));
                Colors.CurrentTheme.TextColor = Color.FromArgb(Utils.Random.Next(int.MinValue, int.MaxValue));
                Colors.CurrentTheme.WindowBackground = Color.FromArgb(Utils.Random.Next(int.MinValue, int.MaxValue));
                Colors.UpdateColors();
            };

            ButtonControl test2 = new ButtonControl(fTest.Panel);
            test2.SetLocation(8 + test.Width + 8, 8);
            test2.Text = "Default Theme";
            test2.ResizeToLabel();
            test2.OnClick += delegate (object sender, EventArgs args)
            {
                Colors.CurrentTheme = new Colors.Theme("default");
            };

            TextBoxControl tb1 = new TextBoxControl(fTest.Panel);
            tb1.Text = "Test box";
            tb1.SetSize(64, 21);
            tb1.SetLocation(8, 48);

            PasswordBoxControl pbc1 = new PasswordBoxControl(fTest.Panel);
            pbc1.Text = "password";
            pbc1.SetLocation(8, 80);
            pbc1.SetSize(64, 21);

            ButtonControl buttonTest = new ButtonControl(fTest.Panel);
            buttonTest.Text = "Dialog";
            buttonTest.ResizeToLabel();
            buttonTest.PlaceTR(tb1, 10, 0);
            buttonTest.OnClick += delegate (object sender, EventArgs args)
            {
                FormControl.ShowDialog("Test", "This dialog is a test dialog. \r\n It supports multiline\r\nand will automatically\r\nsize as needed.\r\n\r\nJust press the [X] to close it!");
            };
            DropDownListControl ddlc1 = new DropDownListControl(fTest.Panel);
            ddlc1.Items.Add("Item 1");
            ddlc1.Items.Add("Item 2");
            ddlc1.SetLocation(8, 112);
            ddlc1.SetSize(64, 128);

            SliderControl testSlider = new SliderControl(fTest.Panel);
            testSlider.SetLocation(80, 80);
            testSlider.SetSize(100, 22);

            CheckBoxControl chk1 = new CheckBoxControl(fTest.Panel);
            chk1.SetLocation(8, 140);
            chk1.Text = "Check me out!";
            chk1.OnCheckChanged += delegate (object sender, EventArgs args)
            {
                // Checking the box hides "Default Theme" and disables the other test controls;
                // unchecking restores them.
                test2.Visible = !chk1.IsChecked;
                test.Enabled = tb1.Enabled = pbc1.Enabled = ddlc1.Enabled = !chk1.IsChecked;
            };

            fTest.Panel.ResizeToMinimum(-1, 6);

            FoldablePanelControl fBrush = new FoldablePanelControl(align);
            fBrush.OnExpandChange += f;
            fBrush.Text = "Brush";
            fBrush.SetSize(align.Width, 130);

            LabelControl typeLabel = new LabelControl(fBrush.Panel);
            typeLabel.SetLocation(8, 12);
            typeLabel.Text = "Type: ";

            DropDownListControl val_type = new DropDownListControl(fBrush.Panel);
            val_type.PlaceTR(typeLabel, 4, -2);
            val_type.SetSize(128, typeLabel.Height);
            val_type.Items.Add("(Erase)");
            // The brush list is "(Erase)" followed by every non-abstract class in this assembly
            // that is assignable to Entity. Type.Name holds no namespace, so LastIndexOf returns
            // -1 and the whole name is kept. The chosen name is later passed to World.CreateEntity
            // by Fill.
            foreach (Type ty in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!ty.IsAbstract && typeof(Entity).IsAssignableFrom(ty))
                {
                    val_type.Items.Add(ty.Name.Substring(ty.Name.LastIndexOf('.') + 1));
                }
            }
            val_type.OnTextChanged += delegate (object sender, EventArgs args)
            {
                cWorldControl.BrushType = val_type.Text;
            };
            // The handler is attached before the initial value is set, so the view receives the
            // starting brush type; the size and round settings below follow the same order.
            val_type.Text = "Solid";

            SliderControl val_size = new SliderControl(fBrush.Panel);
            // Brush size runs from 1 to 50 px and starts at 12.
            val_size.PlaceBL(typeLabel, 4, 10);
            val_size.SetSize(fBrush.Width - (val_size.RelX * 2), 24);
            val_size.MinValue = 1;
            val_size.MaxValue = 50;
            val_size.DisplayFormat = "{value}px";

            val_size.OnValueChanged += delegate (object sender, EventArgs args)
            {
                cWorldControl.BrushSize = val_size.Value;
            };
            val_size.Value = 12;

            CheckBoxControl val_round = new CheckBoxControl(fBrush.Panel);
            val_round.PlaceBL(val_size, 12, 10);
            val_round.Text = "Draw Round";

            val_round.OnCheckChanged += delegate (object sender, EventArgs args)
            {
                cWorldControl.IsBrushRound = val_round.IsChecked;
            };
            val_round.IsChecked = true;

            fBrush.Panel.ResizeToMinimum(-1, 6);

            FoldablePanelControl fWorld = new FoldablePanelControl(align);
            fWorld.OnExpandChange += f;
            fWorld.Text = "World";
            fWorld.SetSize(align.Width, 100);

            LabelControl wLabel = new LabelControl(fWorld.Panel);
            wLabel.Text = "Size: ";
            wLabel.SetLocation(8, 12);

            TextBoxControl cSize = new TextBoxControl(fWorld.Panel);
            cSize.PlaceTR(wLabel, 16, 0);
            cSize.Width = 64;
            // Limits the size box to numbers, which Generate parses as the side length of a square
            // world.
            cSize.OnValidation += TextBoxControl.NumberValidation;
            cSize.Text = m_World.Width.ToString();

            LabelControl pxUnit = new LabelControl(fWorld.Panel);
            pxUnit.Text = "px";
            pxUnit.PlaceTR(cSize, 2, 0);

            ButtonControl wGenerate = new ButtonControl(fWorld.Panel);
            wGenerate.Text = "Generate";
            wGenerate.ResizeToLabel();
            wGenerate.PlaceTR(pxUnit, 10, -2);
            wGenerate.OnClick += delegate (object sender, EventArgs a)
            {
                int size = Utils.ParseI(cSize.Text);
                // Only m_World is replaced. The render handler passes the new world to the view on
                // the next frame, and the rest of the UI stays as it is.
                m_World = new World(size, size);
            };

            ButtonControl wClear = new ButtonControl(fWorld.Panel);
            wClear.PlaceBL(wLabel, 0, 12);
            wClear.Text = "Clear";
            wClear.ResizeToLabel();
            wClear.OnClick += delegate (object sender, EventArgs args)
            {
                if (m_World == null) { return; }
                // Empties every cell of the world.
                for (int x = 0; x < m_World.Width; x++)
                {
                    for (int y = 0; y < m_World.Height; y++)
                    {
                        m_World[x, y] = null;
                    }
                }
            };

            ButtonControl wFill = new ButtonControl(fWorld.Panel);
            wFill.PlaceTR(wClear, 10, 0);
            wFill.Text = "Fill";
            wFill.ResizeToLabel();
            wFill.OnClick += delegate (object sender, EventArgs args)
            {
                if (m_World == null) { return; }
                // One entity is made from the current brush type, and each cell receives its own
                // Instance() of it. When CreateEntity returns null, every cell is set to null, as
                // with Clear.
                Entity brush = m_World.CreateEntity(m_WorldControl.BrushType);
                for (int x = 0; x < m_World.Width; x++)
                {
                    for (int y = 0; y < m_World.Height; y++)
                    {
                        m_World[x, y] = brush == null ? null : brush.Instance();
                    }
                }
            };

            ButtonControl wClearL = new ButtonControl(fWorld.Panel);
            wClearL.PlaceTR(wFill, 10, 0);
            wClearL.Text = "Clear Life";
            wClearL.ResizeToLabel();
            wClearL.OnClick += delegate (object sender, EventArgs args)
            {
                if (m_World == null) { return; }
                for (int x = 0; x < m_World.Width; x++)
                {
                    for (int y = 0; y < m_World.Height; y++)
                    {
                        Entity e = m_World[x, y];
                        // Removes only AMoveable and Plant entities and leaves every other kind of
                        // cell untouched.
                        if (e is AMoveable || e is Plant)
                        {
                            m_World[x, y] = null;
                        }
                    }
                }
            };

            fWorld.Panel.ResizeToMinimum(-1, 6);

            FoldablePanelControl fSettings = new FoldablePanelControl(align);
            fSettings.OnExpandChange += f;
            fSettings.Text = "Game";
            // Each slider maps its integer value onto a field of Settings.Current and is then set
            // from that field. The int cast truncates, so a factor of 0.755 shows as 75.
            fSettings.SetSize(align.Width, 170);

            LabelControl slabel1 = new LabelControl(fSettings.Panel);
            slabel1.Text = "Movement:";
            slabel1.SetLocation(8, 12);
            SliderControl sl1 = new SliderControl(fSettings.Panel);
            sl1.SetSize(150, slabel1.Height - 2);
            sl1.SetLocation(fSettings.Width - sl1.Width - 10, slabel1.RelY + 1);
            sl1.MinValue = 0;
            sl1.MaxValue = 100;
            sl1.DisplayFormat = "{value}%";
            sl1.OnValueChanged += delegate (object sender, EventArgs args)
            {
                // Percent to factor: 75 becomes 0.75.
                Settings.Current.MovementFactor = sl1.Value / 100f;
            };
            sl1.Value = (int)(Settings.Current.MovementFactor * 100);

            LabelControl slabel2 = new LabelControl(fSettings.Panel);
            slabel2.Text = "Gravity:";
            slabel2.PlaceBL(slabel1, 0, 5);
            SliderControl sl2 = new SliderControl(fSettings.Panel);
            sl2.SetSize(150, slabel2.Height - 2);
            sl2.SetLocation(fSettings.Width - sl2.Width - 10, slabel2.RelY + 1);
            sl2.MinValue = -100;
            sl2.MaxValue = 100;
            sl2.DisplayFormat = "{value}";
            sl2.OnValueChanged += delegate (object sender, EventArgs args)
            {
                // The range -100 to 100 maps to -1.0 to 1.0.
                Settings.Current.Gravity = sl2.Value / 100f;
            };
            sl2.Value = (int)(Settings.Current.Gravity * 100);

            LabelControl slabel3 = new LabelControl(fSettings.Panel);
            slabel3.Text = "Air Resist:";
            slabel3.PlaceBL(slabel2, 0, 5);
            SliderControl sl3 = new SliderControl(fSettings.Panel);
            sl3.SetSize(150, slabel3.Height - 2);
            sl3.SetLocation(fSettings.Width - sl3.Width - 10, slabel3.RelY + 1);
            sl3.MinValue = 0;
            sl3.MaxValue = 100;
            sl3.DisplayFormat = "{value}%";
            sl3.OnValueChanged += delegate (object sender, EventArgs args)
            {
                Settings.Current.AirRubber = sl3.Value / 100f;
            };
            sl3.Value = (int)(Settings.Current.AirRubber * 100);

            LabelControl slabel4 = new LabelControl(fSettings.Panel);
            slabel4.Text = "Spawn:";
            slabel4.PlaceBL(slabel3, 0, 5);
            SliderControl sl4 = new SliderControl(fSettings.Panel);
            sl4.SetSize(150, slabel4.Height - 2);
            sl4.SetLocation(fSettings.Width - sl4.Width - 10, slabel4.RelY + 1);
            sl4.MinValue = 0;
            sl4.MaxValue = 1000;
            sl4.DisplayFormat = "{value}{%.}";
            sl4.OnValueChanged += delegate (object sender, EventArgs args)
            {
                // Stored as the raw value from 0 to 1000, without scaling.
                Settings.Current.SpawnChance = sl4.Value;
            };
            sl4.Value = (int)(Settings.Current.SpawnChance);

            LabelControl slabel5 = new LabelControl(fSettings.Panel);
            slabel5.Text = "Growth:";
            slabel5.PlaceBL(slabel4, 0, 5);
            SliderControl sl5 = new SliderControl(fSettings.Panel);
            sl5.SetSize(150, slabel5.Height - 2);
            sl5.SetLocation(fSettings.Width - sl5.Width - 10, slabel5.RelY + 1);
            sl5.MinValue = 0;
            sl5.MaxValue = 100;
            sl5.DisplayFormat = "{value}%";
            sl5.OnValueChanged += delegate (object sender, EventArgs args)
            {
                // Growth and Burn are stored as raw values from 0 to 100, without dividing by 100.
                Settings.Current.GrowthChance = sl5.Value;
            };
            sl5.Value = (int)(Settings.Current.GrowthChance);

            LabelControl slabel6 = new LabelControl(fSettings.Panel);
            slabel6.Text = "Burn:";
            slabel6.PlaceBL(slabel5, 0, 5);
            SliderControl sl6 = new SliderControl(fSettings.Panel);
            sl6.SetSize(150, slabel6.Height - 2);
            sl6.SetLocation(fSettings.Width - sl6.Width - 10, slabel6.RelY + 1);
            sl6.MinValue = 0;
            sl6.MaxValue = 100;
            sl6.DisplayFormat = "{value}%";
            sl6.OnValueChanged += delegate (object sender, EventArgs args)
            {
                Settings.Current.BurnChance = sl6.Value;
            };
            sl6.Value = (int)(Settings.Current.BurnChance);

            fSettings.Panel.ResizeToMinimum(-1, 6);

            FoldablePanelControl fSys = new FoldablePanelControl(align);
            fSys.OnExpandChange += f;
            fSys.Text = "System";
            fSys.SetSize(align.Width, 134);

            LabelControl rLabel = new LabelControl(fSys.Panel);
            rLabel.SetLocation(8, 12);
            rLabel.Text = "Renderer: ";

            DropDownListControl dRenderer = new DropDownListControl(fSys.Panel);
            dRenderer.PlaceTR(rLabel, 4, -2);
            dRenderer.SetSize(fSys.Width - dRenderer.RelX - 8, rLabel.Height);
            dRenderer.Items.Add("GDI+ Renderer");
            dRenderer.Items.Add("D3D Renderer");
            // The current renderer is preselected before the handler is attached, so building the
            // UI does not switch renderers.
            dRenderer.Text = dRenderer.Items[(Renderer is GDIGraphicRenderer) ? 0 : 1];
            dRenderer.OnTextChanged += delegate (object sender, EventArgs args)
            {
                if (dRenderer.Text == dRenderer.Items[0])
                {
                    // Assigning Renderer while one exists sets the restart flag. The main loop
                    // then ends its round, shuts the engine down and re-enters DoMainloop with the
                    // new renderer.
                    Renderer = new GDIGraphicRenderer();
                }
                else
                {
                    Renderer = new D3DGraphicRenderer();
                }
            };

            LabelControl tLabel = new LabelControl(fSys.Panel);
            tLabel.PlaceBL(rLabel, 0, 10);
            tLabel.Text = "Interval: ";

            SliderControl tick = new SliderControl(fSys.Panel);
            tick.PlaceTR(tLabel, 2, 0);
            tick.SetSize(fSys.Width - tick.RelX - 8, 18);
            tick.MinValue = 0;
            tick.MaxValue = 300;
            tick.DisplayFormat = "{value}ms";
            tick.OnValueChanged += delegate (object sender, EventArgs args)
            {
                TickInterval = tick.Value;
            };
            // Sets TickInterval to 50 ms through the handler, replacing the field's initial 10.
            tick.Value = 50;

            CheckBoxControl cursor = new CheckBoxControl(fSys.Panel);
            cursor.PlaceBL(tLabel, 4, 4);
            cursor.Text = "Engine Cursor";
            cursor.OnCheckChanged += delegate (object sender, EventArgs args)
            {
                SetCursor(cursor.IsChecked);
            };
            // The engine cursor starts off, and the checkbox is disabled, so it cannot be turned
            // on from here.
            cursor.IsChecked = false;
            cursor.Enabled = false;

            CheckBoxControl testMode = new CheckBoxControl(fSys.Panel);
            testMode.PlaceBL(cursor, 0, 4);
            testMode.Text = "Test Mode";
            testMode.OnCheckChanged += delegate (object sender, EventArgs args)
            {
                // Realigning after the change closes or opens the gap left by the test panel in
                // the vertical stack.
                m_TestPanel.Visible = testMode.IsChecked;
                align.Realign();
            };
            testMode.IsChecked = false;

            fSys.Panel.ResizeToMinimum(-1, 6);

            // Calls the accordion handler as if Brush had been expanded, so Brush starts open and
            // the other non-Debug panels start collapsed.
            f(fBrush, EventArgs.Empty);

            // Called last, once the tree under CurrentControl is complete.
            UserInterface.Init(form);
        }

        /// <summary>
        /// Writes the world and then the current settings to one stream, in the order LoadWorld
        /// reads them; FileMode.Create replaces any existing file.
        /// </summary>
        public static void SaveWorld(string file)
        {
            FileStream s = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None);
            BinaryFormatter f = new BinaryFormatter();

            f.Serialize(s, m_World);
            f.Serialize(s, Settings.Current);

            s.Flush();
            s.Close();
        }
    }
}
