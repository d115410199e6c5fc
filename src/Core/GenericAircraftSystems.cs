/*
 * Builds and steps an aircraft's systems from its configuration. The parts are an electrical tree
 * rooted at a 35 Ah battery, a GPS, an autopilot bound to the aircraft's state, fuel tanks from
 * the fuel weight points, and engines created by type name. The battery feeds the master switch,
 * and through it the gyroscope, TCAS, COM radio and one switch for each light type. Update steps
 * the battery first, which steps the whole electrical tree, then the lights, engines, GPS,
 * autopilot and finally the fuel weights, so the autopilot sees this step's GPS waypoint. The
 * constructor reads aircraft.State, so the aircraft must already have one.
 */
using System.Dynamic;
using System;
using System.Collections.Generic;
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
			// Reads and writes the master switch itself; power still needs a charged battery.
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
            // Disposes the battery, which drops its list of loads, then the autopilot, which lets
            // go of the axes, then each engine.
            _battery.Dispose();
            autopilot.Dispose();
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
            // AmpsHr also fills the charge, so the battery starts full: at 10 A it would last 3.5
            // hours.
            _battery = new Battery(this) { AmpsHr = 35 };
            _masterSwitch = new GenericElectricalSwitch(this);
            _battery.AddPoweredSubSystem(_masterSwitch);
            gyroscope = new Gyroscope(this);
            _masterSwitch.AddPoweredSubSystem(gyroscope);
            tcas = new TCAS(this);
            _masterSwitch.AddPoweredSubSystem(tcas);
            comRadio = new COMRadio(this);
            _masterSwitch.AddPoweredSubSystem(comRadio);
            CreateLights(configuration);
            gps = new GPS();
            // The autopilot still has no FlightCommands here and cannot engage until they are set.
            autopilot = new Autopilot { AircraftState = aircraft.State };
            autopilot.Initialize(configuration.AutopilotDefinition);

            CreateFuelTanks(configuration);
            // EngineTypeName names a class in the same namespace as Engine, built with this object
            // and its definition. An unknown name makes Type.GetType return null, and creation
            // fails.
            engines = Array.ConvertAll(configuration.EngineDefinitions ?? new EngineDefinition[0],
                d => (IAircraftEngine)Activator.CreateInstance(Type.GetType(typeof(Engine).Namespace + "." + d.EngineTypeName), this, d));
            // True when any engine is a JetEngine that reports reverse thrust.
            hasReverseThrust = Array.Exists(engines, e => e is JetEngine && ((JetEngine)e).HasReverseThrust);
        }


        COMRadio comRadio;

        GenericLightSwitch[] lightSwitches;

        /// <summary>
        /// One switch for each kind of light (indexed by LightType), on the master switch.
        /// </summary>
        public GenericLightSwitch[] LightSwitches
        {
            get { return lightSwitches; }
        }

        List<AircraftLight> lights = new List<AircraftLight>();

        public List<AircraftLight> Lights
        {
            get { return lights; }
        }

        /// <summary>
        /// Each kind of light has its switch feeding its lamps: nav lights red and green on the
        /// main wings' tips, strobes beside them, the beacon on top, landing lights out on the
        /// wings and the taxi light over the front wheel.
        /// </summary>
        private void CreateLights(AircraftConfiguration configuration)
        {
            // Enum.GetValues yields the types in value order, so LightSwitches[(int)type] finds
            // the right switch only while LightType's values run 0, 1, 2 and so on.
            lightSwitches = Array.ConvertAll((LightType[])Enum.GetValues(typeof(LightType)), type => new GenericLightSwitch(this, type));
            var wings = configuration.WingDefinitions ?? new WingDefinition[0];
            double span = 0;
            foreach (var wing in wings) span = Math.Max(span, wing.Span);
            // Main wings are those longer than half the longest. Example: spans of 11 and 3.5 keep
            // only the 11 m wings, as 3.5 is not above 5.5.
            var mainWings = Array.FindAll(wings, w => w.Span > span / 2);
            var wheels = configuration.WheelDefinitions ?? new Physics.WheelDefinition[0];
            float top = 0;
            // Top is the highest wing mounting point, and never below 0. The beacon sits 0.5 m
            // above it on the centre line.
            foreach (var wing in wings) top = Math.Max(top, wing.LocalPositionInMeters.Y);
            foreach (var lightSwitch in lightSwitches)
            {
                var lamp = new GenericLightSystem(this, lightSwitch.LightType);
                _masterSwitch.AddPoweredSubSystem(lightSwitch);
                lightSwitch.AddPoweredSubSystem(lamp);
                foreach (var wing in mainWings)
                {
                    // Outward runs the wing's full span along X from its mounting point. Nav
                    // lights sit at the full length, strobes at 97% and landing lights at 30%;
                    // left wings get red nav lights and right wings green.
                    var outward = new Vector3(wing.IsLeftSide ? -1 : 1, 0, 0) * (float)wing.Span;
                    if (lightSwitch.LightType == LightType.Navigation)
                        lights.Add(new AircraftLight(aircraft, AircraftLightingType.Steady, wing.LocalPositionInMeters + outward, lamp) { Color = wing.IsLeftSide ? Color.Red : Color.Lime, Name = "Nav" });
                    else if (lightSwitch.LightType == LightType.Strobe)
                        lights.Add(new AircraftLight(aircraft, AircraftLightingType.Strobe, wing.LocalPositionInMeters + outward * 0.97f, lamp) { Name = "Strobe" });
                    else if (lightSwitch.LightType == LightType.Landing)
                        lights.Add(new AircraftLight(aircraft, AircraftLightingType.Steady, wing.LocalPositionInMeters + outward * 0.3f, lamp) { Name = "Landing" });
                }
                if (lightSwitch.LightType == LightType.Beacon)
                    lights.Add(new AircraftLight(aircraft, AircraftLightingType.Beacon, new Vector3(0, top + 0.5f, 0), lamp) { Color = Color.Red, Name = "Beacon" });
                // With no wheels there is no taxi light, but its switch and lamp still exist.
                if (lightSwitch.LightType == LightType.Taxi && wheels.Length > 0)
                {
                    var front = wheels[0];
                    // The front wheel is the one with the smallest Position.Z; on a tie, the
                    // earliest in the list stays.
                    foreach (var wheel in wheels) if (wheel.Position.Z < front.Position.Z) front = wheel;
                    lights.Add(new AircraftLight(aircraft, AircraftLightingType.Steady, front.Position + Vector3.Up * 0.5f, lamp) { Name = "Taxi" });
                }
            }
        }

        private void CreateFuelTanks(AircraftConfiguration configuration)
        {
            // Fuel weight points and tanks share one order, so tanks[i] writes back to
            // tankWeightPoints[i].
            tankWeightPoints = Array.FindAll(configuration.WeightPointDefinitions ?? new Physics.WeightPointDefinition[0], w => w.WeightPointType == Physics.WeightPointType.Fuel);
            hasFuelTanks = tankWeightPoints.Length > 0;
            // Each tank takes its point's MaxMass as the capacity and its Mass as the starting
            // fuel.
            tanks = Array.ConvertAll(tankWeightPoints, w => (IFuelTank)new GenericFuelTank(this, w.Name, w.MaxMass, w.Mass));
            // The selected tanks start as the same array as all the tanks, not a copy.
            selectedTanks = tanks;
        }

        private float lastWeightUpdateTime = 0;

        Physics.WeightPointDefinition[] tankWeightPoints;

        bool hasFuelTanks;

        /// <summary>
        /// Every ten seconds the fuel left in each tank becomes the mass of its weight point (each
        /// change rebuilds the aircraft's body).
        /// </summary>
        public virtual void UpdateVariable(float dt)
		{
            // A write is due on the very first call and whenever ten seconds have built up.
            // Example with 0.5 s steps: the first call writes and sets the clock to 0.5, and the
            // next write comes twenty calls later, when the clock has reached 10.
            bool due = lastWeightUpdateTime == 0 || lastWeightUpdateTime >= 10;
            lastWeightUpdateTime += dt;
            // Without fuel tanks the clock keeps growing and nothing is written.
            if (!hasFuelTanks || !due) return;
            lastWeightUpdateTime = dt;
            for (int i = 0; i < tanks.Length; i++)
                tankWeightPoints[i].Mass = (float)tanks[i].Remaining;
		}

		public virtual void Update(float dt)
        {
            // Stepping the battery steps every load beneath it, including the switches, the light
            // lamps and the instruments.
            _battery.Update(dt);
            var state = aircraft.State;
            // The light flags mirror the switch positions, not whether power reaches the lamps.
            state.NavLights = lightSwitches[(int)LightType.Navigation].IsSwitchOn;
            state.BeaconLights = lightSwitches[(int)LightType.Beacon].IsSwitchOn;
            state.StrobeLights = lightSwitches[(int)LightType.Strobe].IsSwitchOn;
            state.LandingLights = lightSwitches[(int)LightType.Landing].IsSwitchOn;
            state.TaxiLights = lightSwitches[(int)LightType.Taxi].IsSwitchOn;
            foreach (var light in lights)
                light.Update(dt);
            foreach (var engine in engines)
                engine.Update(dt);
            // The GPS is stepped before the autopilot, so a passed waypoint is replaced in time.
            // The casts below need the GPS property to hold the GPS class, and when NAV ends the
            // autopilot's NAV lock is cleared.
            gps.Update(dt);
            // NAV flies to the GPS's next waypoint while it has one.
            if (((GPS)gps).NavModeEnabled) autopilot.TargetWaypoint = ((GPS)gps).NextWaypoint;
            else autopilot.EnableNavMode = false;
            autopilot.Update(dt);
            UpdateVariable(dt);
        }

        IAircraftEngine[] engines;

        public IAircraftEngine[] Engines
        {
			get { return engines; } set { engines = value; }
        }

        /// <summary>
        /// Master switch on, the nav lights, beacon and strobes on, and every engine running at
        /// idle.
        /// </summary>
        public virtual void AutoStart()
        {
            IsMasterSwitchOn = true;
            // The landing and taxi lights stay as they were.
            lightSwitches[(int)LightType.Navigation].IsSwitchOn = lightSwitches[(int)LightType.Beacon].IsSwitchOn = lightSwitches[(int)LightType.Strobe].IsSwitchOn = true;
            foreach (var engine in engines)
                engine.AutoStart();
        }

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
