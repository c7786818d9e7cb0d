/*
 * Static cell that, each tick, deletes every neighbouring AMoveable such as Sand, Clay or Fire,
 * while leaving other entities like Plant and Solid alone.
 */
using LifeCycles.Game;
using System;

namespace LifeCycles.Game.Entities
{
    [Serializable]
    public class Remover : Entity
    {
        public Remover (World w) : base (w)
        {
        }

        public override void OnTick ()
        {
            // It never moves itself; only neighbours are cleared.
            ForeachNeighbor ((sender, args) => {
                Entity e = sender as Entity;
                if (e is AMoveable)
                    this.World[e.X, e.Y] = null;
            });
        }

        protected override System.Drawing.Color GenerateColor ()
        {
            return System.Drawing.Color.Gray;
        }

        public override Entity Instance ()
        {
            return new Remover (this.World);
        }
    }
}
