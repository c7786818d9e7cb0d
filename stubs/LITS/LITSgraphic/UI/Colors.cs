// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System.Drawing;

namespace LITSgraphic.UI
{
    /// <summary>
    /// The colours that the controls are drawn in.
    /// </summary>
    public static class Colors
    {
        private static Theme m_Applied = new Theme ("default");
        private static Theme m_CurrentTheme = new Theme ("default");

        /// <summary>
        /// Gets/sets the theme; setting it applies it.
        /// </summary>
        public static Theme CurrentTheme
        {
            get => m_CurrentTheme;
            set
            {
                m_CurrentTheme = value;
                UpdateColors ();
            }
        }

        /// <summary>
        /// Gets the colours the controls are drawn in now.
        /// </summary>
        internal static Theme Applied => m_Applied;

        /// <summary>
        /// Applies the changes made to <see cref="CurrentTheme"/>.
        /// </summary>
        public static void UpdateColors ()
        {
            m_Applied = m_CurrentTheme.Copy ();
        }

        /// <summary>
        /// A set of colours.
        /// </summary>
        public class Theme
        {
            private Color m_BorderColor = Color.FromArgb (130, 130, 150);
            private Color m_BoxBackground = Color.FromArgb (55, 55, 65);
            private Color m_ClickedColor = Color.FromArgb (95, 95, 140);
            private Color m_FocusedColor = Color.FromArgb (190, 190, 255);
            private Color m_ForeColor = Color.FromArgb (70, 70, 110);
            private Color m_Light = Color.FromArgb (110, 110, 170);
            private Color m_TextColor = Color.White;
            private Color m_WindowBackground = Color.FromArgb (35, 35, 42);

            /// <summary>
            /// Creates a theme. The engine ships one, "default", and every theme starts from its colours.
            /// </summary>
            public Theme (string name)
            {
            }

            public Color BorderColor { get => m_BorderColor; set => m_BorderColor = value; }

            public Color BoxBackground { get => m_BoxBackground; set => m_BoxBackground = value; }

            public Color ClickedColor { get => m_ClickedColor; set => m_ClickedColor = value; }

            public Color FocusedColor { get => m_FocusedColor; set => m_FocusedColor = value; }

            public Color ForeColor { get => m_ForeColor; set => m_ForeColor = value; }

            public Color Light { get => m_Light; set => m_Light = value; }

            public Color TextColor { get => m_TextColor; set => m_TextColor = value; }

            public Color WindowBackground { get => m_WindowBackground; set => m_WindowBackground = value; }

            internal Theme Copy ()
            {
                return (Theme) MemberwiseClone ();
            }
        }
    }
}
