/*
 * Particle physics plus water behaviour. AMoveable keeps a float position next to the rounded grid
 * cell, adds force to velocity, and damps velocity by AirRubber on each step. When a move is
 * blocked, it damps the axis with the larger offset by Rubber. Water adds scaled gravity and runs
 * that step twice per tick. It turns neighbouring Sand into Clay and darkens itself when crowded.
 * When blocked, it tries a random sideways hop whose direction alternates on each attempt.
 */
using LITSgraphic.Tools;
using LITScore.Helpers;
using System;
using System.Drawing;

namespace LifeCycles.Game.Entities {
	[Serializable]
	public abstract class AMoveable : Entity, ILiving {
		protected float m_RealX = 0;
		protected float m_RealY = 0;
		protected Vector2 m_Force = new Vector2();
		protected Vector2 m_Velocity = new Vector2();
		protected AMoveable(World w) : base(w) { }

		public Vector2 Velocity {
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}
		public Vector2 Force {
			get { return m_Force; }
			set { m_Force = value; }
		}
		public override bool MoveTo(float x, float y) {
			if (!base.MoveTo(x, y)) return false;
			m_RealX = x;
			m_RealY = y;
			return true;
		}
		/// <summary>
		/// The float position is only seeded while the entity is unplaced, that is while X or Y is
		/// still -1.
		/// </summary>
		public override void SetLoc(int x, int y) {
			if (X == -1 || Y == -1) {
				m_RealX = x;
				m_RealY = y;
			}
			base.SetLoc(x, y);
		}
		public override void OnTick() {
			var s = Settings.Current;
			if (m_Force.X != 0 || m_Force.Y != 0) {
				m_Velocity.X += m_Force.X * s.AccelerationFactor;
				m_Velocity.Y += m_Force.Y * s.AccelerationFactor;
			}
			m_Velocity.X *= s.AirRubber;
			m_Velocity.Y *= s.AirRubber;
			if (m_Velocity.X != 0 || m_Velocity.Y != 0) {
				float nx = m_RealX + m_Velocity.X * s.MovementFactor;
				float ny = m_RealY + m_Velocity.Y * s.MovementFactor;
				if (!MoveTo(nx, ny)) {
					// Example: target (5.4, 2.0) from cell (3, 2) gives offsets 2.4 and 0, so the
					// X velocity is damped.
					if (Math.Abs(nx - X) > Math.Abs(ny - Y)) {
						m_Velocity.X *= Settings.Current.Rubber;
					} else {
						m_Velocity.Y *= Settings.Current.Rubber;
					}
				}
			}
		}
	}

	[Serializable]
	public class Water : AMoveable {
		protected int m_AreaCount;
		protected bool m_LastWasPositive = false;
		private bool wasPositive = false;
		public Water(World w) : base(w) {
			m_Velocity = new Vector2(0, Utils.Random.Next(5, 15) / 100f);
		}

		protected override Color GenerateColor() {
			return Color.LightBlue;
		}

		public override void OnTick() {
			m_Force.Y = Settings.Current.Gravity * 1.1f;
			m_Velocity.X *= 1.1f;
			// Physics runs twice, so force, damping and movement are applied two times per tick.
			base.OnTick();
			base.OnTick();

			m_AreaCount = 0;
			int freecount = ForeachNeighbor((object sender, EventArgs args) => {
				var e = sender as Entity;
				if (e == null) return;
				m_AreaCount++;
				// A Sand neighbour puts Clay in this water's cell and empties the sand's cell. The
				// Clay's location is then set explicitly.
				if (e is Sand) {
					var c = new Clay(this.World);
					World[X, Y] = c;
					World[e.X, e.Y] = null;
					c.SetLoc(X, Y);
				}
			});

			// Navy when the scan was skipped, or when at least 7 of the up to 8 neighbours are
			// entities; otherwise CornflowerBlue. Each channel then gets the same offset from -24
			// to 23 and is clipped to 0..255.
			var c1 = freecount == -1 || m_AreaCount >= 7 ? Color.Navy : Color.CornflowerBlue;
			var rnd = Utils.Random.Next(-24, 24);
			m_Color = Color.FromArgb(
				Utils.Clip(c1.R + rnd, 0, 255),
				Utils.Clip(c1.G + rnd, 0, 255),
				Utils.Clip(c1.B + rnd, 0, 255));
		}

		public override Entity Instance() {
			return new Water(this.World);
		}

		public override bool MoveTo(float x, float y) {
			if (!base.MoveTo(x, y)) {
				if (Utils.Chance(50)) {
					int force = Utils.Random.Next(1, 4);
					// force is 1 to 3 cells, and the sign flips on every blocked attempt that
					// passes the 50% roll.
					int dx = wasPositive ? force : -force;
					wasPositive = !wasPositive;
					int tx = Utils.Clip(X + dx, 0, this.World.Width - 1);
					int ty = Utils.Clip(Y - Utils.Random.Next(0, 1), 0, this.World.Height - 1);
					if (base.MoveTo(tx, ty)) {
						Force.X = dx > 0 ? 0.3f : -0.3f;
						Velocity.X += dx * 2;
						Velocity.Y -= dx * 2;
					}
				}
				// Returns false even after a successful hop, so AMoveable.OnTick still damps the
				// velocity.
				return false;
			}
			return true;
		}
	}
}
