/*
 * Spawner whose spawn type is the Sand class name. It draws white and clones itself as a new
 * SandSpawner in the same World.
 */
using System;
using System.Drawing;

namespace LifeCycles.Game.Entities {
	[Serializable]
	public class SandSpawner : ASpawner {
		public SandSpawner(World w) : base(w) {
		}

		public override string SpawnType {
			get { return typeof(Sand).Name; }
		}

		protected override Color GenerateColor() {
			return Color.White;
		}
		public override Entity Instance() {
			return new SandSpawner(this.World);
		}
	}
}
