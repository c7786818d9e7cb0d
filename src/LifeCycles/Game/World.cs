using LifeCycles.Game;
using LifeCycles.Game.Entities;
using LITSgraphic;
using LITSgraphic.Textures;
using LITSgraphic.Tools;
using LITScore.Helpers;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace LifeCycles.Game
{
    /// <summary>
    /// A 'petri dish' containing plenty <see cref="Entity">entities</see>
    /// and such things living on them.
    /// </summary>
    [Serializable]
    public class World
    {
        /// <summary>
        /// GDI and renderer resources are not serialized; UpdateTexture recreates them lazily after
        /// loading.
        /// </summary>
        [NonSerialized]
        protected Bitmap m_Canvas;

        protected int m_Height;

        protected Entity[,] m_Objects;

        [NonSerialized]
        protected Texture m_Texture;

        protected int m_Width;

        /// <summary>
        /// Starts false, so the first tick scans in reverse.
        /// </summary>
        private bool m_wasPositive;

        /// <summary>
        /// Creates a new world.
        /// </summary>
        /// <param name="Xsize">How wide should this world be.</param>
        /// <param name="Ysize">How tall should this world be.</param>
        public World (int Xsize, int Ysize)
        {
            // Cells are indexed [x, y], width first.
            this.m_Objects = new Entity[Xsize, Ysize];
            this.m_Width = Xsize;
            this.m_Height = Ysize;
        }

        /// <summary>
        /// Gets/sets an <see cref="Entity"/> on the given
        /// (x, y) position.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Entity this[int x, int y]
        {
            get
            {
                return this.m_Objects[x, y];
            }

            set
            {
                // The setter clamps coordinates, so out-of-range writes land on the edge cell. The
                // getter does not clamp and throws IndexOutOfRangeException instead.
                x = Utils.Clip (x, 0, this.Width - 1);
                y = Utils.Clip (y, 0, this.Height - 1);
                // SetLoc keeps the entity's own coordinates in step with its cell; null just
                // clears the cell.
                if (value != null)
                    value.SetLoc (x, y);
                this.m_Objects[x, y] = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="Texture"/> containing the visual output of
        /// the object states.
        /// </summary>
        public Texture Texture => m_Texture;

        /// <summary>
        /// Gets the (x, y) array of <see cref="Entity" />s contained by this
        /// <see cref="World"/>.
        /// </summary>
        public Entity[,] Objects => m_Objects;

        /// <summary>
        /// Gets the width of this <see cref="World"/>.
        /// </summary>
        public int Width => m_Width;

        /// <summary>
        /// Gets the height of this <see cref="World"/>.
        /// </summary>
        public int Height => m_Height;

        /// <summary>
        /// Gets the amount of <see cref="Entity">entities</see>
        /// in this <see cref="World"/>.
        /// This is same as if you'd get the amount of non-null <see cref="Entity" />s in the
        /// <see cref="World"/> by iterating through all them.
        /// </summary>
        public int ObjectCount
        {
            get
            {
                int envs = 0;
                // This visits every cell, width times height, on each call.
                foreach (var env in this.m_Objects) if (env != null) envs++;
                return envs;
            }
        }

        /// <summary>
        /// This method causes the <see cref="World"/> to update itself and all its
        /// containing <see cref="Entity">entities</see>.
        /// </summary>
        public void OnTick ()
        {
            Entity envtmp;

            // WorldControl.DoMousePaint and UpdateTexture lock the same array, so painting and
            // drawing never interleave with a tick.
            lock (m_Objects) {
                int xmin;
                int xmax;
                int ymin;
                int ymax;
                int step;
                // The scan direction flips each tick: from (0,0) upward, then from the far corner
                // downward. This way no side is always processed first.
                if (m_wasPositive) {
                    xmin = 0;
                    ymin = 0;
                    xmax = m_Width;
                    ymax = m_Height;
                    step = 1;
                } else {
                    xmin = m_Width - 1;
                    ymin = m_Height - 1;
                    // In reverse, -1 is the exclusive end so that index 0 is still visited.
                    xmax = -1;
                    ymax = -1;
                    step = -1;
                }
                m_wasPositive = !m_wasPositive;

                for (int x = xmin; x != xmax; x += step) {
                    for (int y = ymin; y != ymax; y += step) {
                        envtmp = m_Objects[x, y];
                        if (envtmp != null) {
                            // An entity flagged new is skipped once and its flag cleared, so it
                            // first acts on a later tick.
                            if (envtmp.IsNew) {
                                envtmp.IsNew = false;
                                continue;
                            }
                            envtmp.OnTick ();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the <see cref="Texture" /> using the given <see cref="LITSgraphic.IGraphicRenderer"/>.
        /// </summary>
        /// <param name="r"></param>
        public unsafe void UpdateTexture (IGraphicRenderer r)
        {
            if (m_Texture == null) {
                // The hash of the object array keeps the texture name distinct per world.
                m_Texture = r.CreateTexture ($"LCWorldCanvas-{m_Objects.GetHashCode ()}", new Size (m_Width, m_Height));
            }

            if (m_Canvas == null) {
                m_Canvas = new Bitmap (m_Width, m_Height, PixelFormat.Format32bppArgb);
            }

            lock (m_Objects) {
                // Locking as 24bpp means each pixel is written as 3 bytes, while the 32bpp canvas
                // gets the converted data on unlock.
                BitmapData data = m_Canvas.LockBits (new Rectangle (0, 0, m_Canvas.Width, m_Canvas.Height),
                    ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);

                // Rows are padded to the stride. For example, width 10 uses 30 bytes, a stride of
                // 32 leaves 2 bytes to skip.
                int padding = data.Stride - (data.Width * 3);

                byte* cbyte = (byte*) (void*) data.Scan0;

                // y is the outer loop to walk bitmap memory row by row, even though m_Objects is
                // indexed [x, y].
                for (int y = 0; y < data.Height; y++) {
                    for (int x = 0; x < data.Width; x++) {
                        Entity env = m_Objects[x, y];
                        Color envc;
                        if (env == null)
                            envc = Color.Black;
                        else
                            envc = env.Color;

                        // The 24bpp byte order is blue, green, red.
                        cbyte[0] = envc.B;
                        cbyte[1] = envc.G;
                        cbyte[2] = envc.R;

                        cbyte += 3;
                    }
                    cbyte += padding;
                }

                m_Canvas.UnlockBits (data);

                Graphics g = r.GetGraphics (m_Texture);

                using (g) {
                    if (g != null) {
                        g.DrawImageUnscaled (m_Canvas, 0, 0);
                        g.Flush (FlushIntention.Sync);
                        r.ReleaseGraphics (m_Texture);
                    } else {
                        m_Texture = null;
                        m_Canvas = null;
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to create a new instance of any type in this world,
        /// passing <see cref="World"/> as only argument.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Entity CreateEntity (string name)
        {
            // The name is resolved inside the Entities namespace, ignoring case, with this world
            // as the only constructor argument. An unknown name gives null, and a type that is not
            // an Entity also gives null through the as cast.
            var result = Assembly.GetExecutingAssembly ().CreateInstance (typeof (Entities.Solid).Namespace + '.' + name,
                true, BindingFlags.Default, null, new object[] { this }, null, null);

            return result as Entity;
        }
    }
}
