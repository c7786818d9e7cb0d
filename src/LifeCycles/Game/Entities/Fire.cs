/*
 * Burning particle that rises, jitters sideways, fades and spreads. On a burn roll it turns each
 * neighbouring Plant cell into a new Fire, and a Water neighbour puts out both the water and this
 * fire. It clears its own cell on a tick after its faded red channel has reached zero.
 */
using LifeCycles.Game;
using LITSgraphic.Tools;
using LITScore.Helpers;
using System;
using System.Drawing;
using System.Linq;

namespace LifeCycles.Game.Entities
{
    /// <summary>
    /// A very stupid entity.
    /// Always in flames.
    /// </summary>
    [Serializable]
    public class Fire : AMoveable
    {
        /// <summary>
        /// Darkened colour the fire fades towards; it feeds back into m_Color at the end of OnTick.
        /// </summary>
        private Color m_UsedColor = Color.Black;

        public Fire (World w) : base (w)
        {
            this.m_UsedColor = base.m_Color;
            // Negated gravity makes fire rise while Sand falls.
            this.Force = new Vector2 (0, -Settings.Current.Gravity);
            this.Velocity = new Vector2 ((float) Utils.Random.NextDouble () - 0.5f, (float) Utils.Random.NextDouble () - 0.5f);
        }

        public override void OnTick ()
        {
            Velocity.X += (float) Utils.Random.NextDouble () - 0.5f;
            base.OnTick ();
            if (m_UsedColor.R > 0) {
                // Fading is 32 per channel from m_Color, which is reassigned below, so each burn
                // roll without plant neighbours darkens it one more step; e.g. R 240 becomes 208,
                // then 176.
                m_UsedColor = Color.FromArgb (Math.Max (0, m_Color.R - 32), Math.Max (0, m_Color.G - 32), Math.Max (0, m_Color.B - 32));
            } else {
                World[X, Y] = null;
            }
            if (Utils.Chance (Settings.Current.BurnChance)) {
                int neighbours = 0;
                ForeachNeighbor ((sender, args) => {
                    Entity entity = sender as Entity;
                    if (entity is Plant) {
                        World[entity.X, entity.Y] = Instance ();
                        neighbours++;
                    }
                    if (entity is Water) {
                        World[entity.X, entity.Y] = null;
                        World[X, Y] = null;
                    }
                });
                m_Color = neighbours > 0 ? Color.Red : m_UsedColor;
            }
        }

        protected override Color GenerateColor ()
        {
            Color c = Color.FromArgb (Utils.Random.Next (230, 255), Utils.Random.Next (130, 170), 0);
            int off = Utils.Random.Next (-16, 16);
            return Color.FromArgb (
                Utils.Clip (c.R + off, 0, 255),
                Utils.Clip (c.G + off, 0, 255),
                Utils.Clip (c.B + off, 0, 255)
                );
        }

        public override Entity Instance ()
        {
            return new Fire (this.World);
        }
    }
}
