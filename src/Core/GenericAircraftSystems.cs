using System.Dynamic;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Objects;
using Alvatec.InfiniteRunway.Sound;
using Alvatec.Physics;
using ProtoBuf;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using MathHelper = Microsoft.Xna.Framework.MathHelper;
using Matrix = Microsoft.Xna.Framework.Matrix;
using Vector3 = Microsoft.Xna.Framework.Vector3;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Base aircraft system set: battery, master switch, instruments, autopilot, GPS, engines and
    /// fuel tanks, built from an AircraftConfiguration.
    /// </summary>
    public class GenericAircraftSystems : IAircraftSystems
    {

        public IBattery Battery {

            get;
        }

        public IElectricalSwitch MasterSwitch {

			get;
        }

        bool isMasterSwitchOn;

        public bool IsMasterSwitchOn
        {
			set { }
        }

        Gyroscope gyroscope;

        public Gyroscope Gyroscope
        {
			set { }
        }

        Autopilot autopilot;

        public Autopilot Autopilot
        {
			set { }
        }

        TCAS tcas;

        public TCAS TCAS
        {
			set { }
        }

        IGPS gps;

        public IGPS GPS
        {
			set { }
        }

        IUserAircraft aircraft;

        public IUserAircraft Aircraft
        {
			set { }
        }

		public virtual void Dispose()
        {
        }

        AircraftConfiguration configuration;

        protected Battery _battery;
        protected GenericElectricalSwitch _masterSwitch;

        public GenericAircraftSystems(AircraftConfiguration configuration, IUserAircraft aircraft)
		{
        }


        private void CreateFuelTanks(AircraftConfiguration configuration)
        {
        }

        /// <summary>
        /// Time of the last weight update. It starts at zero, so the first update happens right
        /// away.
        /// </summary>
        private float lastWeightUpdateTime = 0;

        /// <summary>
        /// Weight points matching the fuel tanks, so fuel mass changes can move the aircraft's
        /// mass.
        /// </summary>
        Physics.WeightPointDefinition[] tankWeightPoints;

        bool hasFuelTanks;

        public virtual void UpdateVariable(float dt)
		{
		}

		public virtual void Update(float dt)
        {
        }

        IAircraftEngine[] engines;

        public IAircraftEngine[] Engines
        {
			set { }
        }

        public virtual void AutoStart()
        {
        }

		/// <summary>
		/// SelectedFuelTanks is a subset of FuelTanks that engines draw from.
		/// </summary>
		IFuelTank[] tanks;
        IFuelTank[] selectedTanks;

        public IFuelTank[] FuelTanks
        {
			set { }
        }

        public IFuelTank[] SelectedFuelTanks
        {
			set { }
        }

        bool hasReverseThrust;

        public bool HasReverseThrust
        {
			set { }
        }
    }
}
