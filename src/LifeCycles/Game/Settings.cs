/*
 * Mutable simulation parameters shared through the static Current instance. Entities such as Sand,
 * Clay and Fire read Settings.Current during each tick, so a change or a replaced instance applies
 * on the next tick.
 */
using LifeCycles.Game;
using System;

namespace LifeCycles.Game
{
    [Serializable]
    public class Settings
    {
        protected float m_AccelerationFactor = 0.25f;
        protected float m_AirRubber = 0.7f;
        /// <summary>
        /// The chance values are passed to Utils.Chance the same way the literal 50 is used
        /// elsewhere.
        /// </summary>
        protected float m_BurnChance = 30;
        protected float m_CollisionRubber = 0.65f;
        protected float m_Gravity = 1;
        protected float m_GrowthChance = 25;
        protected float m_MovementFactor = 0.8f;
        protected float m_SpawnChance = 50;

        public float MovementFactor
        {
            get => m_MovementFactor;
            set => m_MovementFactor = value;
        }

        public float AccelerationFactor
        {
            get => m_AccelerationFactor;
            set => m_AccelerationFactor = value;
        }

        /// <summary>
        /// Exposes the collision damping field under a shorter name.
        /// </summary>
        public float Rubber
        {
            get => m_CollisionRubber;
            set => m_CollisionRubber = value;
        }

        public float AirRubber
        {
            get => m_AirRubber;
            set => m_AirRubber = value;
        }

        public float Gravity
        {
            get => m_Gravity;
            set => m_Gravity = value;
        }

        public float SpawnChance
        {
            get => m_SpawnChance;
            set => m_SpawnChance = value;
        }

        public float GrowthChance
        {
            get => m_GrowthChance;
            set => m_GrowthChance = value;
        }

        public float BurnChance
        {
            get => m_BurnChance;
            set => m_BurnChance = value;
        }

        /// <summary>
        /// Default instance created when the type is initialised; replacing it through Current
        /// swaps every setting at once.
        /// </summary>
        protected static Settings m_Current = new Settings ();

        public static Settings Current { get => m_Current; set => m_Current = value; }
    }
}
