/*
 * Living cell whose green slowly fades down to a random floor. On a growth roll it turns every
 * neighbouring Water cell into a new Plant whose red and blue lean towards its parent's colour.
 */
using LifeCycles.Game;
using LifeCycles.UI;
using LITSgraphic.Tools;
using LITScore.Helpers;
using System;
using System.Drawing;
using System.Linq;

namespace LifeCycles.Game.Entities
{
    /// <summary>
    /// A living <see cref="Entity"/> always yearning for
    /// <see cref="Water"/>.
    /// </summary>
    [Serializable]
    public class Plant : Entity, ILiving
    {
        private int m_GreenEnd;

        private Color m_UsedColor = Color.Black;

        public Plant (World w) : base (w)
        {
            this.m_UsedColor = base.m_Color;
        }

        /// <summary>
        /// Blends red and blue as (own + 2 × parent) / 3 and keeps its own green; e.g. own R 90
        /// with parent R 30 gives 50.
        /// </summary>
        public Plant (World w, Color bse) : this (w)
        {
            this.m_UsedColor = Color.FromArgb ((m_UsedColor.R + bse.R + bse.R) / 3, this.m_UsedColor.G, (m_UsedColor.B + bse.B + bse.B) / 3);
        }

        public override void OnTick ()
        {
            if (m_UsedColor.G > m_GreenEnd)
                m_UsedColor = Color.FromArgb (m_UsedColor.R, Math.Max (0, m_UsedColor.G - 3), m_UsedColor.B);

            if (Utils.Chance (Settings.Current.GrowthChance)) {
                int cnt = 0;
                ForeachNeighbor ((sender, args) => {
                    if (sender is Water) {
                        var water = (Entity) sender;
                        World[water.X, water.Y] = Instance ();
                    }
                    // Empty neighbours and water count as open space; two or more of them show the
                    // bright YellowGreen colour, otherwise the faded colour is shown.
                    if (!(sender is Entity) || sender is Water)
                        cnt++;
                });
                m_Color = cnt >= 2 ? Color.YellowGreen : m_UsedColor;
            }
        }

        protected override Color GenerateColor ()
        {
            // Set here so the fade in OnTick has its floor; green can end up to 2 below it.
            m_GreenEnd = Utils.Random.Next (200, 210);
            return Color.FromArgb (Utils.Random.Next (0, 200), Utils.Random.Next (230, 255), Utils.Random.Next (0, 200));
        }

        public override Entity Instance ()
        {
            return new Plant (this.World, this.m_UsedColor);
        }
    }
}
