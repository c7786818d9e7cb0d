/*
 * Drives the UI that Program.CreateUI builds the way a user would: each test finds a control by
 * its type and text, sets or clicks it, then checks Program.World, Settings.Current, Program's
 * static fields or the form itself. Every test starts from the base fixture, which is a fresh
 * 256x256 world, default settings, the GDI renderer and an 800x600 window. Painting tests call
 * SetBrush before painting. Checks that depend on drawing or layout call RenderFrame first.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LifeCycles.Game;
using LifeCycles.Game.Entities;
using LifeCycles.UI;
using LITScore;
using LITSDLL_GRAPHIC_D3D;
using LITSgraphic;
using LITSgraphic.UI;
using Xunit;

namespace LifeCycles.Tests
{
    /// <summary>
    /// The jobs of the UI that <see cref="Program.CreateUI"/> builds, driven through its controls.
    /// </summary>
    public class ProgramTests : ProgramTest
    {
        private static WorldControl View => Program.WorldControl;

        /// <summary>
        /// Paints on the world cell (x, y), the 256 cells wide world being shown 512 px wide.
        /// </summary>
        private static void PaintAt (int x, int y)
        {
            // Each world cell is 2 px wide in the view. For example, cell (20, 20) is hit at
            // View.X + 40, View.Y + 40.
            View.DoMousePaint (View.X + x * 2, View.Y + y * 2);
        }

        /// <summary>
        /// The type comes from the drop-down that follows the "Type: " label, the size from the
        /// Brush panel's only slider, and the shape from the "Draw Round" box. Single throws if the
        /// panel ever holds a second slider.
        /// </summary>
        private static void SetBrush (string type, int size, bool round)
        {
            PanelControl brush = Find<FoldablePanelControl> ("Brush").Panel;
            After<DropDownListControl> (brush, "Type: ").Text = type;
            brush.Controls.OfType<SliderControl> ().Single ().Value = size;
            Find<CheckBoxControl> (brush, "Draw Round").IsChecked = round;
        }

        [Fact]
        public void PressingOnTheWorldPaintsWithTheBrush ()
        {
            // With a round brush of size 3 at cell (20, 20), cell (23, 20) lies 3 away and is
            // painted, while (24, 20) lies 4 away and stays empty.
            SetBrush ("Sand", 3, true);

            // The press lands 40 px into the view, which is cell (20, 20). The release is sent as
            // well so the click is complete.
            View.OnMouseDown (View.X + 40, View.Y + 40);
            View.OnMouseUp (View.X + 40, View.Y + 40);

            Assert.IsType<Sand> (Program.World[20, 20]);
            Assert.IsType<Sand> (Program.World[23, 20]);
            Assert.Null (Program.World[24, 20]);
        }

        [Fact]
        public void RoundBrushesLeaveTheCornersThatSquareOnesPaint ()
        {
            // A round brush of size 4 reaches (24, 20), which is 4 along an axis, but not the
            // corner (23, 23), which is about 4.24 away.
            SetBrush ("Solid", 4, true);
            PaintAt (20, 20);
            Assert.IsType<Solid> (Program.World[24, 20]);
            Assert.Null (Program.World[23, 23]);

            // A square brush of the same size covers the corner (24, 24) but still stops at 4
            // along the axis, so (25, 20) stays empty.
            SetBrush ("Solid", 4, false);
            PaintAt (20, 20);
            Assert.IsType<Solid> (Program.World[24, 24]);
            Assert.Null (Program.World[25, 20]);
        }

        [Fact]
        public void LivingBrushesKeepNonLivingCellsAndEraseClearsAll ()
        {
            World world = Program.World;
            world[10, 10] = new Solid (world);
            world[11, 10] = new Sand (world);

            // The Plant brush replaces the Sand at (11, 10) and fills the empty (9, 9), but leaves
            // the Solid at (10, 10) in place.
            SetBrush ("Plant", 2, false);
            PaintAt (10, 10);
            Assert.IsType<Solid> (world[10, 10]);
            Assert.IsType<Plant> (world[11, 10]);
            Assert.IsType<Plant> (world[9, 9]);

            // Erase at the same spot also removes the Solid, so no object is left anywhere.
            SetBrush ("(Erase)", 2, false);
            PaintAt (10, 10);
            Assert.Equal (0, world.ObjectCount);
        }

        [Fact]
        public void TheWorldIsDrawnInItsColoursScaledIntoItsView ()
        {
            // Cell (11, 21) covers pixels 22–23 and 42–43 of the view. The checks below sample one
            // pixel in from the view's corner: pixel 22 is the water, and pixel 32 is cell 16,
            // which lies outside the brush and stays empty.
            SetBrush ("Water", 1, false);
            PaintAt (11, 21);

            RenderFrame ();

            using (Bitmap shot = new Bitmap (800, 600))
            {
                // DrawToBitmap captures the form as RenderFrame left it.
                m_Form.DrawToBitmap (shot, new Rectangle (0, 0, 800, 600));
                Assert.Equal (Color.LightBlue.ToArgb (), shot.GetPixel (View.X + 1 + 22, View.Y + 1 + 42).ToArgb ());
                Assert.Equal (Color.Black.ToArgb (), shot.GetPixel (View.X + 1 + 32, View.Y + 1 + 42).ToArgb ());
            }
        }

        [Fact]
        public void WorldPanelGeneratesFillsClearsLifeAndClears ()
        {
            PanelControl panel = Find<FoldablePanelControl> ("World").Panel;
            TextBoxControl size = Find<TextBoxControl> (panel, "256");
            // Three backspaces clear "256". Then "6x4" is typed, and the box keeps only "64",
            // dropping the 'x'.
            foreach (char c in "\b\b\b6x4")
            {
                size.OnKeyPress (c);
            }
            Assert.Equal ("64", size.Text);
            Click (Find<ButtonControl> (panel, "Generate"));
            Assert.Equal (64, Program.World.Width);

            SetBrush ("Sand", 1, true);
            // Fill puts the current brush into every cell: 64 × 64 = 4096 Sand.
            Click (Find<ButtonControl> (panel, "Fill"));
            Assert.Equal (64 * 64, Program.World.Objects.OfType<Sand> ().Count ());

            Program.World[0, 0] = new Solid (Program.World);
            // Clear Life removes every Sand but keeps the Solid placed at (0, 0), which leaves
            // exactly one object.
            Click (Find<ButtonControl> (panel, "Clear Life"));
            Assert.Equal (1, Program.World.ObjectCount);

            Click (Find<ButtonControl> (panel, "Clear"));
            Assert.Equal (0, Program.World.ObjectCount);
        }

        [Fact]
        public void GameSlidersSetTheSettings ()
        {
            PanelControl panel = Find<FoldablePanelControl> ("Game").Panel;

            // Clicking each slider at dx 0 drives it to its left end, which is its minimum.
            foreach (string label in new[] { "Movement:", "Gravity:", "Air Resist:", "Spawn:", "Growth:", "Burn:" })
            {
                Click (After<SliderControl> (panel, label), 0);
            }

            Settings s = Settings.Current;
            // Gravity bottoms out at -1 and every other setting at 0. The "Air Resist:" slider
            // sets AirRubber.
            Assert.Equal (new[] { 0f, -1f, 0f, 0f, 0f, 0f }, new[] { s.MovementFactor, s.Gravity, s.AirRubber, s.SpawnChance, s.GrowthChance, s.BurnChance });
        }

        [Fact]
        public void SystemPanelSwitchesTheRendererSetsTheIntervalAndShowsTheTestPanel ()
        {
            PanelControl panel = Find<FoldablePanelControl> ("System").Panel;

            // The renderer list is found by its current text, "GDI+ Renderer". Choosing D3D
            // replaces Program.Renderer.
            Find<DropDownListControl> (panel, "GDI+ Renderer").Text = "D3D Renderer";
            Assert.IsType<D3DGraphicRenderer> (Program.Renderer);

            Click (After<SliderControl> (panel, "Interval: "), 0);
            Assert.Equal (0, Program.TickInterval);

            // The [Test] panel starts hidden and appears only once "Test Mode" is checked.
            Assert.False (Find<FoldablePanelControl> ("[Test]").Visible);
            Click (Find<CheckBoxControl> (panel, "Test Mode"));
            Assert.True (Find<FoldablePanelControl> ("[Test]").Visible);
        }

        [Fact]
        public void SaveAndLoadThroughTheirDialogsKeepTheWorldAndSettings ()
        {
            string file = Path.GetTempFileName ();
            Program.World[5, 6] = new Water (Program.World);
            Settings.Current.Gravity = -0.5f;

            // The first Save click has an empty name box and must raise the Error dialog.
            // Controls[0] of the dialog is the file name box.
            Click (Find<ButtonControl> ("Save"));
            FormControl dialog = Dialog ("Save World");
            Click (Find<ButtonControl> (dialog, "Save"));
            Assert.NotNull (Find<LabelControl> (Dialog ("Error"), "Please specify a file name!"));
            dialog.Controls[0].Text = file;
            Click (Find<ButtonControl> (dialog, "Save"));
            Assert.Null (Dialog ("Save World"));
            // "Sucess" is matched exactly as the UI spells it.
            Assert.NotNull (Find<LabelControl> (Dialog ("Sucess"), "World has been saved!"));

            // A new world and new settings replace the saved ones, so the checks below can pass
            // only if Load restores both.
            Program.World = new World (16, 16);
            Settings.Current = new Settings ();
            Click (Find<ButtonControl> ("Load"));
            dialog = Dialog ("Load World");
            dialog.Controls[0].Text = file;
            Click (Find<ButtonControl> (dialog, "Load"));

            Assert.IsType<Water> (Program.World[5, 6]);
            // A count of exactly one object shows the load replaced the 16x16 world rather than
            // adding to it.
            Assert.Equal (1, Program.World.ObjectCount);
            Assert.Equal (-0.5f, Settings.Current.Gravity);
            Assert.Null (Dialog ("Load World"));
            Assert.NotNull (Find<LabelControl> (Dialog ("Sucess"), "World has been loaded!"));
            File.Delete (file);
        }

        [Fact]
        public void LoadingAMissingFileOrOneOfOtherTypesFailsAndKeepsTheWorld ()
        {
            World world = Program.World;

            Click (Find<ButtonControl> ("Load"));
            FormControl dialog = Dialog ("Load World");
            // A file that does not exist must fail with an Error dialog before anything is read,
            // and the same World instance stays in place.
            dialog.Controls[0].Text = Path.Combine (Path.GetTempPath (), "missing.lcw");
            Click (Find<ButtonControl> (dialog, "Load"));

            Assert.NotNull (Find<LabelControl> (Dialog ("Error"), "File does not exist!"));
            Assert.Same (world, Program.World);

            string file = Path.GetTempFileName ();
            using (FileStream s = File.Create (file))
            {
                // The file holds a serialized ArrayList rather than a world. The resulting
                // SerializationException is expected to escape through the button's Click, and
                // Program.World must still be the same instance.
                new BinaryFormatter ().Serialize (s, new ArrayList ());
            }
            dialog.Controls[0].Text = file;
            Assert.Throws<SerializationException> (() => Click (Find<ButtonControl> (dialog, "Load")));
            Assert.Same (world, Program.World);
            File.Delete (file);
        }

        [Theory]
        [InlineData ("128x128", 128)]
        [InlineData ("Worldsize", 256)]
        public void ScaleListResizesAndCentresTheWorldView (string scale, int size)
        {
            // The scale list is found by its starting text, "512x512". "Worldsize" sizes the view
            // to the world's width of 256.
            Find<DropDownListControl> ("512x512").Text = scale;

            // The view stays centred on 272. For example, size 128 gives RelX 208, and the default
            // 512 gives 16.
            Assert.Equal (new Rectangle (272 - size / 2, 272 - size / 2, size, size), new Rectangle (View.RelX, View.RelY, View.Width, View.Height));
        }

        [Fact]
        public void SmallModeShrinksTheWindowToTheWorldViewAndBack ()
        {
            // The small-mode box is the only check box found with empty text, and it is clicked 8
            // px in from its left edge.
            CheckBoxControl small = Find<CheckBoxControl> ("");

            Click (small, 8);
            // Small mode makes the window 512 + 2 × 8 = 528 px square and keeps it on top, with
            // the view 8 px in from the edge.
            Assert.Equal (new Size (528, 528), m_Form.ClientSize);
            Assert.True (m_Form.TopMost);
            Assert.Equal (8, View.RelX);

            Click (small, 8);
            Assert.Equal (new Size (800, 600), m_Form.ClientSize);
            Assert.False (m_Form.TopMost);
            // Leaving small mode restores the 800x600 window, and the view returns to its usual
            // offset of 16.
            Assert.Equal (16, View.RelX);
        }

        [Fact]
        public void AboutShowsTheEngineVersion ()
        {
            Click (Find<ButtonControl> ("About"));

            // The version text sits in the first child of the dialog's first control and ends with
            // Core.GetVersionString().
            Assert.EndsWith (Core.GetVersionString (), Dialog ("About LC").Controls[0].Controls[0].Text);
        }

        [Fact]
        public void QuitClosesTheWindow ()
        {
            Click (Find<ButtonControl> ("Quit"));

            Assert.False (m_Form.Visible);
        }

        [Fact]
        public void DebugPanelShowsTheProfilerTimesAndFps ()
        {
            Profiler profiler = Program.Profiler;
            // One finished round with a "World" subprofiler gives the Debug panel a timing to
            // show. A frame is drawn before its text is read.
            profiler.StartRound ("Loop");
            profiler.StartSubprofiler ("World");
            profiler.EndSubprofiler ("World");
            profiler.EndRound ();

            RenderFrame ();

            string text = Find<FoldablePanelControl> ("Debug").Panel.Controls[0].Text;
            Assert.StartsWith ("World: ", text);
            Assert.EndsWith (" FPS", text);
        }

        [Fact]
        public void TestPanelShownByConfigStaysShownAndItsCheckBoxDisablesTheOthers ()
        {
            string config = Path.GetTempFileName ();
            // Config.Load is called with TEST true before CreateUI rebuilds the UI, so the new UI
            // shows the [Test] panel. TEST false is loaded back afterwards, and the panel built in
            // the meantime must stay visible.
            File.WriteAllText (config, "TEST true\n");
            Config.Load (config);
            Program.CreateUI (m_Form);
            File.WriteAllText (config, "TEST false\n");
            Config.Load (config);
            File.Delete (config);
            FoldablePanelControl test = Find<FoldablePanelControl> ("[Test]");
            Assert.True (test.Visible);

            // "H4xXx!" moves the theme's window background away from the default colour, and
            // "Default Theme" brings it back.
            Click (Find<ButtonControl> (test, "H4xXx!"));
            Assert.NotEqual (new Colors.Theme ("default").WindowBackground, Colors.CurrentTheme.WindowBackground);
            Click (Find<ButtonControl> (test, "Default Theme"));
            Assert.Equal (new Colors.Theme ("default").WindowBackground, Colors.CurrentTheme.WindowBackground);

            // Checking "Check me out!" hides the Default Theme button and disables the "Test box".
            Click (Find<CheckBoxControl> (test, "Check me out!"));
            Assert.False (Find<ButtonControl> (test, "Default Theme").Visible);
            Assert.False (Find<TextBoxControl> (test, "Test box").Enabled);
        }

        [Fact]
        public void OpeningAPanelFoldsTheOthersButDebugAndTheyStayStacked ()
        {
            FoldablePanelControl brush = Find<FoldablePanelControl> ("Brush");
            FoldablePanelControl world = Find<FoldablePanelControl> ("World");

            // Opening World folds Brush but leaves Debug expanded.
            Click (world);
            RenderFrame ();

            Assert.True (world.Expanded);
            Assert.False (brush.Expanded);
            Assert.True (Find<FoldablePanelControl> ("Debug").Expanded);
            // Layout is checked only after a frame is drawn: World must start at or below Brush's
            // bottom edge.
            Assert.True (world.RelY >= brush.RelY + brush.Height);
        }
    }
}
