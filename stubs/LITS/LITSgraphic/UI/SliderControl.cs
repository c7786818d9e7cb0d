// Stand-in for the LITS engine (LITSgraphic.UI), which can't be had: written for LifeCycles from its callers.
using System;
using System.Drawing;
using LITScore.Helpers;

namespace LITSgraphic.UI
{
    /// <summary>
    /// A bar whose value a click or drag sets, showing the value in its <see cref="DisplayFormat"/>.
    /// </summary>
    public class SliderControl : UIControl
    {
        private string m_DisplayFormat = "{value}";
        private bool m_Dragging;
        private int m_MaxValue = 100;
        private int m_MinValue;
        private int m_Value;

        /// <summary>
        /// Raised when <see cref="Value"/> changes.
        /// </summary>
        public event EventHandler OnValueChanged;

        public SliderControl (UIControl parent) : base (parent)
        {
            SetSize (100, 22);
        }

        public int MinValue
        {
            get => m_MinValue;
            set
            {
                m_MinValue = value;
                Value = m_Value;
            }
        }

        public int MaxValue
        {
            get => m_MaxValue;
            set
            {
                m_MaxValue = value;
                Value = m_Value;
            }
        }

        /// <summary>
        /// Gets/sets the value, kept between <see cref="MinValue"/> and <see cref="MaxValue"/>.
        /// </summary>
        public int Value
        {
            get => m_Value;
            set
            {
                int clipped = Utils.Clip (value, m_MinValue, m_MaxValue);
                if (clipped != m_Value)
                {
                    m_Value = clipped;
                    OnValueChanged?.Invoke (this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets how the value is shown: {value} stands for the value, {%.} for ‰.
        /// </summary>
        public string DisplayFormat { get => m_DisplayFormat; set => m_DisplayFormat = value; }

        public override void OnMouseDown (int x, int y)
        {
            m_Dragging = true;
            SetValueAt (x);
        }

        public override void OnMouseMove (int x, int y)
        {
            if (m_Dragging)
            {
                SetValueAt (x);
            }
        }

        public override void OnMouseUp (int x, int y)
        {
            m_Dragging = false;
        }

        private void SetValueAt (int x)
        {
            Value = m_MinValue + (int) Math.Round ((x - X) * (m_MaxValue - m_MinValue) / (float) Math.Max (1, Width - 1));
        }

        protected override void Draw ()
        {
            Fill (Colors.Applied.BoxBackground);
            int filled = m_MaxValue == m_MinValue ? 0 : (m_Value - m_MinValue) * Width / (m_MaxValue - m_MinValue);
            GraphicEngine.Renderer.FillRectangle (new Rectangle (X, Y, filled, Height), Colors.Applied.Light);
            DrawBorder (Colors.Applied.BorderColor);
            DrawTextCentred (m_DisplayFormat.Replace ("{value}", m_Value.ToString ()).Replace ("{%.}", "‰"));
        }
    }
}
