using LifeCycles.Game;
using LITScore.Helpers;
using System;
using System.Drawing;

namespace LifeCycles.Game.Entities
{
    /// <summary>
    /// A special version of a Sand-like <see cref="AMoveable" /> which can sometimes float
    /// in water.
    /// </summary>
    [Serializable]
    public class Clay : AMoveable
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public Clay (World w) : base (w)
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
            // The offset is -64 to -33, so clay is always darker than SandyBrown; Clip keeps each
            // channel within 0 to 255.
            int off = Utils.Random.Next (-64, -32);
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
            return new Clay (this.World);
        }

        public override bool CanPass (Entity e)
        {
            // Clay passes into water only half the time, which is what lets it sometimes float.
            if (e is Water) return Utils.Chance (50);

            return base.CanPass (e);
        }

        public override void OnTick ()
        {
            // Force is reset every tick from the current Gravity setting, at 1.5 times its value,
            // so clay falls harder than sand.
            this.m_Force = new LITSgraphic.Tools.Vector2 (0, Settings.Current.Gravity * 1.5f);

            base.OnTick ();
        }

        public override bool MoveTo (float x, float y)
        {
            // When blocked, half the time it tries a sideways nudge; it still reports the move as
            // failed.
            if (!base.MoveTo (x, y)) {
                if (Utils.Chance (50)) {
                    // Random.Next(-2, 2) yields -2 to 1, so side is -4, -2, 0 or 2; zero adds no
                    // sideways velocity.
                    int side = Utils.Random.Next (-2, 2) * 2;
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
