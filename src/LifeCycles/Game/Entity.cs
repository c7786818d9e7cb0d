/*
 * Base for grid entities: a float position that rounds to cells, a colour chosen by the subclass,
 * and its World. MoveTo clips the target and checks it through CanMoveTo. For jumps longer than
 * one cell, it also checks each step along a straight line, then swaps the two cells.
 * ForeachNeighbor passes the up to eight surrounding cells to a handler, with empty ones given as
 * a Point. It skips the scan more often after scans that found no non-ILiving neighbour.
 */
using LITScore.EventArg;
using LITScore.Helpers;
using System;
using System.Drawing;
using LifeCycles.Game.Entities;

namespace LifeCycles.Game {
	[Serializable]
	public abstract class Entity {
		protected Color m_Color = Color.Black;
		protected bool m_IsNew = true;

		private int m_ForeachNeigborsCallsWithoutSuccess = 0;
		private World m_World;

		private float m_X = -1;
		private float m_Y = -1;

		public Entity(World w) {
			// This runs before m_World is set and before the subclass constructor body runs, so
			// overrides must not rely on either.
			m_Color = GenerateColor();
			m_World = w;
		}
		public World World { get { return m_World; } }
		public bool IsNew {
			get { return m_IsNew; }
			set { m_IsNew = value; }
		}
		public int X { get { return (int)Math.Round(m_X); } }
		public int Y { get { return (int)Math.Round(m_Y); } }
		public Color Color { get { return m_Color; } }
		/// <summary>
		/// Instant set the location (no move or pass-check)
		/// </summary>
		public virtual void SetLoc(int x, int y) {
			m_X = x;
			m_Y = y;
		}

		public virtual bool MoveTo(float x, float y) {
			int nx = Utils.Clip((int)Math.Round(x), 0, World.Width - 1);
			int ny = Utils.Clip((int)Math.Round(y), 0, World.Height - 1);
			int cx = this.X;
			int cy = this.Y;

			if (nx == cx && ny == cy) {
				return true;
			} else {
				int dx = nx - cx;
				int dy = ny - cy;

				if (CanMoveTo(x, y)) {
					// check if there is a suitable path to move
					int adx = Math.Abs(dx);
					int ady = Math.Abs(dy);
					// Example: from (2,2) to (6,4), adx 4 > ady 2, so the step is (1, 0.5) and the
					// line checks (3,2.5), (4,3), (5,3.5), (6,4).
					if (adx > 1 || ady > 1) {
						float fx, fy;
						if (adx > ady) {
							fx = dx < 0 ? -1 : 1;
							fy = ((float)dy) / adx;
						} else {
							fy = dy < 0 ? -1 : 1;
							fx = ((float)dx) / ady;
						}
						float cfx = cx;
						float cfy = cy;
						while ((int)Math.Round(cfx) != nx || (int)Math.Round(cfy) != ny) {
							cfx += fx;
							cfy += fy;
							if (!CanMoveTo(cfx, cfy))
								return false;
						}
					}
					World[X, Y] = World[nx, ny];
					World[nx, ny] = this;
					return true;
				}
			}

			return false;
		}

		public virtual bool CanMoveTo(float x, float y) {
			int nx = Utils.Clip((int)Math.Round(x), 0, World.Width - 1);
			int ny = Utils.Clip((int)Math.Round(y), 0, World.Height - 1);
			if (!CanPass(World[nx, ny])) return false;
			// Limits any single move to 10 cells per axis.
			if (Math.Abs(nx - X) > 10 || Math.Abs(ny - Y) > 10) return false;
			return true;
		}

		public virtual bool CanPass(Entity e) {
			return e == null;
		}

		public int ForeachNeighbor(EventHandler h) {
			// The run chance drops 3% per consecutive empty scan, with a floor of 1% after 33
			// misses. For example, 5 misses give 85%.
			if (!Utils.Chance(100 - Math.Min(m_ForeachNeigborsCallsWithoutSuccess, 33) * 3)) {
				return -1;
			}
			int X = this.X;
			int Y = this.Y;
			int hits = 0;
			for (int x = X - 1; x <= X + 1; x++) {
				if (x < 0 || x >= World.Width) continue;
				for (int y = Y - 1; y <= Y + 1; y++) {
					if (y < 0 || y >= World.Height) continue;
					if (x == X && y == Y) continue;

					var e = World[x, y];

					h(e ?? (object)new Point(x, y), EventArgs.Empty);

					// Empty cells and non-living entities both count as hits.
					if (!(e is ILiving)) {
						hits++;
					}
				}
			}
			if (hits == 0) {
				// After 33 the counter wraps to 0, which restores the full scan chance.
				m_ForeachNeigborsCallsWithoutSuccess = (m_ForeachNeigborsCallsWithoutSuccess + 1) % 34;
			} else {
				m_ForeachNeigborsCallsWithoutSuccess = 0;
			}
			return hits;
		}
		public abstract void OnTick();
		protected abstract Color GenerateColor();
		public abstract Entity Instance();
	}
}
