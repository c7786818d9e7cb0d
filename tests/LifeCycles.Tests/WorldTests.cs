/*
 * Tests the rules of the world's entities on small worlds. Make builds each world from rows of
 * letters, and Row reads a row back in the same letters, so a test states a layout before and
 * after ticking single entities or the whole world. Each test starts from new default Settings,
 * and Dispose restores the previous ones. Where a rule depends on chance, the test sets that
 * chance high enough to make the outcome certain.
 */
using System;
using System.Linq;
using LifeCycles.Game;
using LifeCycles.Game.Entities;
using Xunit;

namespace LifeCycles.Tests
{
    /// <summary>
    /// The rules of the world's entities, chances set to always or never where a rule is one of chance.
    /// </summary>
    public class WorldTests : IDisposable
    {
        private readonly Settings m_Settings = Settings.Current;

        public WorldTests ()
        {
            Settings.Current = new Settings ();
        }

        public void Dispose ()
        {
            Settings.Current = m_Settings;
        }

        /// <summary>
        /// The two tables pair by index, so Letters[i] stands for the type named Names[i].
        /// </summary>
        private const string Letters = "SWCPF#";
        private static readonly string[] Names = { "Sand", "Water", "Clay", "Plant", "Fire", "Solid" };

        /// <summary>
        /// Makes a world from rows of letters: S sand, W water, C clay, P plant, F fire, # solid, . empty.
        /// </summary>
        private static World Make (params string[] rows)
        {
            World world = new World (rows[0].Length, rows.Length);
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    // '.' and any other character not in Letters give -1, which leaves the cell
                    // empty.
                    int i = Letters.IndexOf (rows[y][x]);
                    // CreateEntity builds the entity from the type name, so 'S' becomes
                    // CreateEntity("Sand").
                    world[x, y] = i < 0 ? null : world.CreateEntity (Names[i]);
                }
            }
            return world;
        }

        /// <summary>
        /// Gives a row in the letters of <see cref="Make"/>, * for any other entity.
        /// </summary>
        private static string Row (World world, int y)
        {
            return new string (Enumerable.Range (0, world.Width).Select (x => Letter (world[x, y])).ToArray ());
        }

        private static char Letter (Entity e)
        {
            // The lookup uses the entity's class name. Classes outside Names, such as spawners or
            // the remover, read back as '*'.
            int i = e == null ? -1 : Array.IndexOf (Names, e.GetType ().Name);
            return e == null ? '.' : i < 0 ? '*' : Letters[i];
        }

        [Fact]
        public void SandFallsUnderGravityAndStopsOnSolid ()
        {
            // Sixty ticks give the sand time to fall from row 0 and settle on row 4, just above
            // the solid row. Its column may drift, so the check only looks for an 'S' somewhere in
            // row 4.
            World world = Make ("..S..", ".....", ".....", ".....", ".....", "#####");

            for (int i = 0; i < 60; i++)
            {
                world.OnTick ();
            }

            Assert.Equal (".....", Row (world, 0));
            Assert.Contains ('S', Row (world, 4));
            Assert.Equal ("#####", Row (world, 5));
        }

        [Fact]
        public void MovesTakeFreeCellsAndAreRefusedThroughBlockedOnes ()
        {
            World world = Make (".", ".", ".", "#", ".");
            Entity e = new Solid (world);
            // The column 7 and row -3 are outside the 1x5 world. The entity ends up at (0, 0), as
            // if both coordinates were clamped to the edges, and its X and Y are set to match.
            world[7, -3] = e;
            Assert.Same (e, world[0, 0]);
            Assert.Equal (new[] { 0, 0 }, new[] { e.X, e.Y });

            // The move to (0, 2) passes through the free cell (0, 1) and empties the starting
            // cell.
            Assert.True (e.MoveTo (0, 2));
            Assert.Same (e, world[0, 2]);
            Assert.Null (world[0, 0]);

            // (0, 3) is solid, so moving into it is refused, and so is moving past it to (0, 4).
            // The entity stays at (0, 2).
            Assert.False (e.CanMoveTo (0, 3));
            Assert.False (e.MoveTo (0, 4));
            Assert.Same (e, world[0, 2]);

            // Long moves against an axis walk the cells toward the target.
            World open = new World (30, 30);
            Entity far = new Solid (open);
            open[20, 20] = far;
            // Moves of (-5, +2) and then (+2, -5) cover several cells and go along neither axis,
            // and both succeed in the open world.
            Assert.True (far.MoveTo (15, 22));
            Assert.True (far.MoveTo (17, 17));
            Assert.Same (far, open[17, 17]);
        }

        [Fact]
        public void WaterTurnsTouchingSandIntoClay ()
        {
            World world = Make ("#WS", "###");

            // Ticking the water at (1, 0) turns the water cell into Clay and empties the cell
            // where the sand was.
            world[1, 0].OnTick ();

            Assert.Equal ("#C.", Row (world, 0));
        }

        [Fact]
        public void WaterBlockedBelowSpreadsSidewaysAndIsPushedTheWayItWent ()
        {
            World world = Make ("....W", "#####");
            Water water = (Water) world[4, 0];

            // The water sits at the right edge on solid, so each downward move is blocked. The
            // loop retries until it slides sideways, and stops after 100 tries so the test cannot
            // hang.
            for (int i = 0; i < 100 && water.X == 4; i++)
            {
                water.MoveTo (4, 1);
            }

            Assert.True (water.X < 4);
            // Since x 4 is the right edge, the water can only go left, and it is left with a force
            // of -0.3 in X.
            Assert.Equal (-0.3f, water.Force.X);
        }

        [Fact]
        public void PlantsGrowIntoWater ()
        {
            // A growth chance of 100 makes growth certain, so one tick of the plant turns the
            // neighbouring water into Plant.
            Settings.Current.GrowthChance = 100;
            World world = Make ("PW", "##");

            world[0, 0].OnTick ();

            Assert.Equal ("PP", Row (world, 0));
        }

        [Fact]
        public void FireBurnsPlantsAndIsPutOutByWater ()
        {
            Settings.Current.BurnChance = 100;
            World burning = Make ("###", "#F#", "#P#");
            World doused = Make ("###", "#F#", "#W#");

            // With burning certain, fire above a plant turns the plant into fire. Fire above water
            // is put out, and the water is removed as well.
            burning[1, 1].OnTick ();
            doused[1, 1].OnTick ();

            Assert.Equal ("#F#", Row (burning, 2));
            Assert.Equal ("#.#", Row (doused, 1));
            Assert.Equal ("#.#", Row (doused, 2));
        }

        [Fact]
        public void SpawnersFillWhatTheyMaySpawnOverAndTurnSolidWhenWalledIn ()
        {
            Settings.Current.SpawnChance = 1000;
            World world = Make ("P.W", "...", "###");
            world[1, 1] = new FireSpawner (world);
            // The fire spawner fills all eight neighbours except the solid row, spawning over both
            // the plant and the water.
            world[1, 1].OnTick ();
            Assert.Equal ("FFF", Row (world, 0));
            Assert.Equal ("F*F", Row (world, 1));

            world = Make ("SWP", "...", "###");
            world[1, 1] = new PlantSpawner (world);
            // The plant spawner turns the water into Plant but leaves the Sand in place.
            world[1, 1].OnTick ();
            Assert.Equal ("SPP", Row (world, 0));
            Assert.Equal ("P*P", Row (world, 1));

            world = Make ("###", "#.#", "###");
            world[1, 1] = new SandSpawner (world);
            // A spawner walled in by solid on every side becomes a Solid itself.
            world[1, 1].OnTick ();
            Assert.IsType<Solid> (world[1, 1]);
        }

        [Fact]
        public void RemoverDeletesMovingParticlesOnly ()
        {
            World world = Make ("SWP", "C.F", "###");
            world[1, 1] = new Remover (world);

            // One tick of the remover clears the sand, water, clay and fire around it, but keeps
            // the plant and the solid row.
            world[1, 1].OnTick ();

            Assert.Equal ("..P", Row (world, 0));
            Assert.Equal (".*.", Row (world, 1));
            Assert.Equal ("###", Row (world, 2));
        }

        [Theory]
        [InlineData ("Sand", typeof (Sand))]
        [InlineData ("(Erase)", null)]
        public void CreateEntityFindsTypesByName (string name, Type type)
        {
            // Names are matched by type name. "(Erase)", the brush list's erase entry, gives null
            // instead of an entity.
            Entity e = new World (1, 1).CreateEntity (name);

            Assert.Equal (type, e?.GetType ());
        }
    }
}
