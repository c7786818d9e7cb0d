using LifeCycles.Game;
using System;
using System.Drawing;

namespace LifeCycles.Game.Entities
{
    /// <summary>
    /// A special <see cref="ASpawner"/> for spawning fire.
    /// </summary>
    [Serializable]
    public class FireSpawner : ASpawner
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public FireSpawner (World w) : base (w)
        {
        }

        /// <summary>
        /// This is the type name of the entity this spawner produces.
        /// </summary>
        public override string SpawnType { get { return typeof (Fire).Name; } }

        protected override Color GenerateColor ()
        {
            return Color.Orange;
        }

        public override bool CanSpawn (Entity pos)
        {
            // Fire can also be spawned over plants and water, on top of whatever the base spawner
            // allows.
            if (pos is Plant || pos is Water) return true;

            return base.CanSpawn (pos);
        }

        public override Entity Instance ()
        {
            return new FireSpawner (this.World);
        }
    }
}
