// Stand-in for the LITS engine (LITSgraphic), which can't be had: written for LifeCycles from its callers.
using System;

namespace LITSgraphic.Tools
{
    /// <summary>
    /// A two-dimensional vector.
    /// </summary>
    [Serializable]
    public class Vector2
    {
        private float m_X;
        private float m_Y;

        public Vector2 ()
        {
        }

        public Vector2 (float x, float y)
        {
            m_X = x;
            m_Y = y;
        }

        public float X { get => m_X; set => m_X = value; }

        public float Y { get => m_Y; set => m_Y = value; }
    }
}
