using LifeCycles.Game;
using System;
using System.Drawing;

namespace LifeCycles.Game.Entities
{
    /// <summary>
    /// A special <see cref="ASpawner"/> for spawning water.
    /// </summary>
    [Serializable]
    public class WaterSpawner : ASpawner
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public WaterSpawner (World w) : base (w)
        {
        }

        /// <summary>
        /// Spawns Water using only the base spawner's placement rules, with no extra cells allowed.
        /// </summary>
        public override string SpawnType { get { return typeof (Water).Name; } }

        protected override Color GenerateColor ()
        {
            // A fixed color marks the spawner apart from the water it makes.
            return Color.Blue;
        }

        public override Entity Instance ()
        {
            return new WaterSpawner (this.World);
        }
    }
}
