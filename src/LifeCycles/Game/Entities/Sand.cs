using LifeCycles.Game;
using LITScore.Helpers;
using System;
using System.Drawing;

namespace LifeCycles.Game.Entities
{
    /// <summary>
    /// A bouncy falling particle.
    /// </summary>
    [Serializable]
    public class Sand : AMoveable
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public Sand (World w) : base (w)
        {
            // The upper bound is exclusive, so the initial downward speed is 0.00 to 0.14.
            this.m_Velocity = new LITSgraphic.Tools.Vector2 (0, (Utils.Random.Next (0, 15) / 100f));
        }

        /// <summary>
        /// Yields the <see cref="Color"/> the base <see cref="Entity"/> will have.
        /// </summary>
        /// <returns></returns>
        protected override System.Drawing.Color GenerateColor ()
        {
            Color c = Color.SandyBrown;
            // The offset is -16 to 15 around SandyBrown, with each channel clipped to 0 to 255.
            int off = Utils.Random.Next (-16, 16);
            return Color.FromArgb (
                Utils.Clip (c.R + off, 0, 255),
                Utils.Clip (c.G + off, 0, 255),
                Utils.Clip (c.B + off, 0, 255)
                );
        }

        /// <summary>
        /// Creates a copy of this <see cref="Entity" />.
        /// </summary>
        /// <returns></returns>
        public override Entity Instance ()
        {
            return new Sand (this.World);
        }

        public override void OnTick ()
        {
            // Force is reset every tick, so changes to Settings.Current.Gravity apply at once.
            this.m_Force = new LITSgraphic.Tools.Vector2 (0, Settings.Current.Gravity);

            base.OnTick ();
        }

        public override bool MoveTo (float x, float y)
        {
            // When blocked, half the time the grain tries to slide sideways; it still reports the
            // move as failed.
            if (!base.MoveTo (x, y)) {
                if (Utils.Chance (50)) {
                    // Random.Next(-1, 1) yields only -1 or 0. The grain tries the cell to the left
                    // first, then the one to the right. With 0 it gets no sideways push.
                    int side = Utils.Random.Next (-1, 1);
                    if (this.CanMoveTo (x + side, y))
                        this.Velocity.X += side;
                    else if (this.CanMoveTo (x - side, y))
                        this.Velocity.X -= side;
                }
                return false;
            }
            return true;
        }
    }
}
