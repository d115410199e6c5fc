using System.Dynamic;
using System;
using Alvatec.Framework;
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

            get { return _battery; }
        }

        public IElectricalSwitch MasterSwitch {

			get { return _masterSwitch; }
        }

        bool isMasterSwitchOn;

        public bool IsMasterSwitchOn
        {
			get { return _masterSwitch.IsSwitchOn; }
			set { _masterSwitch.IsSwitchOn = value; }
        }

        Gyroscope gyroscope;

        public Gyroscope Gyroscope
        {
			get { return gyroscope; } set { gyroscope = value; }
        }

        Autopilot autopilot;

        public Autopilot Autopilot
        {
			get { return autopilot; } set { autopilot = value; }
        }

        TCAS tcas;

        public TCAS TCAS
        {
			get { return tcas; } set { tcas = value; }
        }

        IGPS gps;

        public IGPS GPS
        {
			get { return gps; } set { gps = value; }
        }

        IUserAircraft aircraft;

        public IUserAircraft Aircraft
        {
			get { return aircraft; } set { aircraft = value; }
        }

		public virtual void Dispose()
        {
            _battery.Dispose();
            foreach (var engine in engines)
                engine.Dispose();
        }

        AircraftConfiguration configuration;

        protected Battery _battery;
        protected GenericElectricalSwitch _masterSwitch;

        /// <summary>
        /// The battery feeds the master switch, which feeds the instruments; each engine is the
        /// class its definition names, and each fuel weight point is a tank.
        /// </summary>
        public GenericAircraftSystems(AircraftConfiguration configuration, IUserAircraft aircraft)
		{
            this.configuration = configuration;
            this.aircraft = aircraft;
            _battery = new Battery(this) { AmpsHr = 35 };
            _masterSwitch = new GenericElectricalSwitch(this);
            _battery.AddPoweredSubSystem(_masterSwitch);
            gyroscope = new Gyroscope(this);
            _masterSwitch.AddPoweredSubSystem(gyroscope);
            tcas = new TCAS(this);
            _masterSwitch.AddPoweredSubSystem(tcas);
            gps = new GPS();
            autopilot = new Autopilot();

            CreateFuelTanks(configuration);
            engines = Array.ConvertAll(configuration.EngineDefinitions ?? new EngineDefinition[0],
                d => (IAircraftEngine)Activator.CreateInstance(Type.GetType(typeof(Engine).Namespace + "." + d.EngineTypeName), this, d));
            hasReverseThrust = Array.Exists(engines, e => e is IAircraftJetEngine);
        }


        private void CreateFuelTanks(AircraftConfiguration configuration)
        {
            tankWeightPoints = Array.FindAll(configuration.WeightPointDefinitions ?? new Physics.WeightPointDefinition[0], w => w.WeightPointType == Physics.WeightPointType.Fuel);
            hasFuelTanks = tankWeightPoints.Length > 0;
            tanks = Array.ConvertAll(tankWeightPoints, w => (IFuelTank)new GenericFuelTank(this, w.Name, w.MaxMass, w.Mass));
            selectedTanks = tanks;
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

        /// <summary>
        /// Every ten seconds the fuel left in each tank becomes the mass of its weight point (each
        /// change rebuilds the aircraft's body).
        /// </summary>
        public virtual void UpdateVariable(float dt)
		{
            bool due = lastWeightUpdateTime == 0 || lastWeightUpdateTime >= 10;
            lastWeightUpdateTime += dt;
            if (!hasFuelTanks || !due) return;
            lastWeightUpdateTime = dt;
            for (int i = 0; i < tanks.Length; i++)
                tankWeightPoints[i].Mass = (float)tanks[i].Remaining;
		}

		public virtual void Update(float dt)
        {
            _battery.Update(dt);
            foreach (var engine in engines)
                engine.Update(dt);
            gps.Update(dt);
            autopilot.Update(dt);
            UpdateVariable(dt);
        }

        IAircraftEngine[] engines;

        public IAircraftEngine[] Engines
        {
			get { return engines; } set { engines = value; }
        }

        /// <summary>
        /// Master switch on and every engine running at idle.
        /// </summary>
        public virtual void AutoStart()
        {
            IsMasterSwitchOn = true;
            foreach (var engine in engines)
                engine.AutoStart();
        }

		/// <summary>
		/// SelectedFuelTanks is a subset of FuelTanks that engines draw from.
		/// </summary>
		IFuelTank[] tanks;
        IFuelTank[] selectedTanks;

        public IFuelTank[] FuelTanks
        {
			get { return tanks; } set { tanks = value; }
        }

        public IFuelTank[] SelectedFuelTanks
        {
			get { return selectedTanks; } set { selectedTanks = value; }
        }

        bool hasReverseThrust;

        public bool HasReverseThrust
        {
			get { return hasReverseThrust; } set { hasReverseThrust = value; }
        }
    }
}
