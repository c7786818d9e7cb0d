/*
 * Inert brown terrain cell: its tick does nothing, so it never moves or reacts.
 */
using LifeCycles.Game;
using LITScore.Helpers;
using System;
using System.Drawing;

namespace LifeCycles.Game.Entities
{
    /// <summary>
    /// A static shell of <see cref="Entity" />, usually used for background.
    /// </summary>
    [Serializable]
    public class Solid : Entity
    {
        public Solid (World w) : base (w)
        {
        }

        public override void OnTick ()
        {
        }

        protected override Color GenerateColor ()
        {
            // One brightness factor scales red 100 and green 50 together, which keeps the hue;
            // e.g. 1.2 gives (120, 60, 0).
            float modf = Utils.Random.Next (100, 150) / 100f;
            return Color.FromArgb ((int) (100 * modf), (int) (50 * modf), 0);
        }

        public override Entity Instance ()
        {
            return new Solid (this.World);
        }
    }
}
