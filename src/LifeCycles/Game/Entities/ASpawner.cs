/*
 * An abstract grid cell that, when enabled and a SpawnChance roll passes, fills empty neighbouring
 * cells with new copies of its spawn type. It turns itself into a Solid when a completed scan
 * finds no neighbour that is neither spawner nor Solid.
 */
using LITScore.Helpers;
using System;
using System.Drawing;

namespace LifeCycles.Game.Entities {
	[Serializable]
	public abstract class ASpawner : Entity {
		public abstract string SpawnType { get; }
		protected bool m_Enabled = true;
		protected ASpawner(World w) : base(w) { }
		public virtual bool Enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public virtual bool CanSpawn(Entity pos) {
			if (pos == null) return true;
			return false;
		}

		public override void OnTick() {
			Entity org = this.World.CreateEntity(SpawnType);

			if (Enabled && Utils.ChanceP(Settings.Current.SpawnChance)) {
				int free = 0;
				int res = ForeachNeighbor((object sender, EventArgs args) => {
					if (!(sender is ASpawner) && !(sender is Solid)) {
						free++;
					}
					// Empty cells arrive as a Point, so the Entity cast gives null and the default
					// CanSpawn accepts them. Occupied cells are rejected unless a subclass
					// overrides CanSpawn.
					if (!CanSpawn(sender as Entity)) return;
					int x, y;
					if (sender is Point) {
						var p = (Point)sender;
						x = p.X;
						y = p.Y;
					} else {
						var e = (Entity)sender;
						x = e.X;
						y = e.Y;
					}
					// org only serves as a template, and each cell gets its own Instance().
					World[x, y] = org == null ? null : org.Instance();
				});
				// res is -1 when ForeachNeighbor skipped its scan, and then free is still 0
				// without meaning anything.
				if (res != -1 && free == 0) {
					World[X, Y] = new Solid(this.World);
				}
			}
		}
	}
}
