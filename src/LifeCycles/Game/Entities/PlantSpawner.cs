/*
 * Plant spawner that pauses while fire is nearby and may also place plants on water cells.
 */
using LifeCycles.Game;
using System;
using System.Drawing;
using System.Linq;

namespace LifeCycles.Game.Entities
{
    /// <summary>
    /// A special <see cref="ASpawner"/> for spawning, you guessed it, plants.
    /// </summary>
    [Serializable]
    public class PlantSpawner : ASpawner
    {
        /// <summary>
        /// Ticks left before spawning resumes; each tick takes one off, never going below zero.
        /// </summary>
        private int m_WaitTicks = 0;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public PlantSpawner (World w) : base (w)
        {
        }

        public override string SpawnType { get { return typeof (Plant).Name; } }

        protected override Color GenerateColor ()
        {
            return Color.Yellow;
        }

        public override void OnTick ()
        {
            m_WaitTicks = Math.Max (0, m_WaitTicks - 1);

            base.OnTick ();
        }

        public override bool CanSpawn (Entity pos)
        {
            // Each Fire neighbour of the target adds five ticks before the check. A target
            // touching two fires blocks spawning now and for about ten more ticks; a null target
            // adds nothing.
            pos?.ForeachNeighbor ((sender, args) => {
                if (sender is Fire) m_WaitTicks += 5;
            });


            if (m_WaitTicks > 0) return false;

            if (pos is Water) return true;

            return base.CanSpawn (pos);
        }

        public override Entity Instance ()
        {
            return new PlantSpawner (this.World);
        }
    }
}
