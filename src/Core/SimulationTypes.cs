using Alvatec.Physics;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Whether the flight runs or stands still.
    /// </summary>
    public enum GameState
    {
        Playing,
        Paused,
    }

    /// <summary>
    /// Raised after each frame of the simulation, with the frame's time in seconds.
    /// </summary>
    public class UpdateEventArgs : System.EventArgs
    {
        public UpdateEventArgs(float dt)
        {
            Dt = dt;
        }

        public float Dt { get; private set; }
    }

    /// <summary>
    /// The moving surface a wing part carries, and so which control drives it.
    /// </summary>
    public enum eSections
    {
        None,
        Aileron,
        Elevator,
        Rudder,
        Flaps,
        Spoiler,
    }

    public enum GearState
    {
        Down,
        Up,
    }

    public enum SpoilerCommandState
    {
        Retracted,
        Armed,
        Extended,
    }

    public enum SpoilersPosition
    {
        Retracted,
        Extended,
    }

    public enum SpoilerType
    {
        None,
        Spoilers,
        SpeedBrakes,
    }

    public enum DefaultSoundSet
    {
        Piston,
        Turboprop,
        Jet,
        Fighter,
    }

    public enum EngineState
    {
        Off,
        Starting,
        Running,
    }

    public enum LightType
    {
        Beacon,
        Strobe,
        Navigation,
        Landing,
        Taxi,
    }

    /// <summary>
    /// The radio altitudes (feet) the GPWS calls out while descending; the value is the altitude.
    /// </summary>
    public enum GPWSAdvisoryCallouts
    {
        None = 0,
        Minimums = -1,
        Retard = -2,
        Ten = 10,
        Twenty = 20,
        Thirty = 30,
        Forty = 40,
        Fifty = 50,
        OneHundred = 100,
        TwoHundred = 200,
        FiveHundred = 500,
        OneThousand = 1000,
        TwoThousandFiveHundred = 2500,
    }

    /// <summary>
    /// How an exterior light shines: steady, or flashing by one of the flash tables.
    /// </summary>
    public enum AircraftLightingType
    {
        Steady,
        Beacon,
        FastBeacon,
        Strobe,
        LedStrobe,
        LedBeacon,
    }

    /// <summary>
    /// The tug: idle, pushing, or slowing to a stop once asked to stop.
    /// </summary>
    public enum PushbackState
    {
        Stopped,
        Pushing,
        Stopping,
    }

    /// <summary>
    /// The autopilot's engaged modes as the status panel shows them.
    /// </summary>
    [System.Flags]
    public enum AutopilotStatus
    {
        Off = 0,
        Altitude = 1,
        VerticalSpeed = 2,
        Heading = 4,
        Speed = 8,
    }

    /// <summary>
    /// The eight controllers of the autopilot, each with its own gains.
    /// </summary>
    public enum AutopilotControllerType
    {
        BankAngle,
        Heading,
        AirspeedClimb,
        ClimbRate,
        Altitude,
        Speed,
        ApproachGlideSlope,
        ApproachLocalizer,
    }

    public enum SpeedHoldMode
    {
        Throttle,
        Pitch,
    }

    /// <summary>
    /// Snapshot of the autopilot kept with a saved aircraft state (the autopilot's own job).
    /// </summary>
    public class AutopilotState
    {
        public bool Enabled { get; set; }
        public bool EnableHeading { get; set; }
        public bool EnableAltitude { get; set; }
        public bool EnableClimbRate { get; set; }
        public bool EnableSpeed { get; set; }
        public float TargetHeading { get; set; }
        public float TargetAltitude { get; set; }
        public float TargetClimbRate { get; set; }
        public float TargetSpeed { get; set; }
    }

    /// <summary>
    /// The lift and drag of one wing section, from its angle of attack and airspeed.
    /// </summary>
    public interface IAirfoil
    {
        double AngleOfAttack { get; set; }
        double FlapAngle { get; set; }
        double Velocity { get; set; }
        double Area { get; set; }
        double AspectRatio { get; set; }
        double LiftCoeficient { get; }
        double LiftForce { get; }
        double DragForce { get; }
        float StallProximity { get; }
        void UpdateLift();
        void UpdateDrag();
    }

    /// <summary>
    /// The air the aircraft flies in: its density and speed of sound, and the wind at a place.
    /// </summary>
    public interface IAtmosphere
    {
        float AirDensity { get; }
        float SpeedOfSound { get; }
        void GetWind(ref Vector3 position, ref Vector3 outVector);
    }

    public interface IAircraftSubSystem
    {
        IAircraftSystems AircraftSystems { get; }
        void Initialize();
        void Update(float dt);
        void Dispose();
    }

    /// <summary>
    /// The systems of one aircraft: power, engines and fuel, updated once per simulation step.
    /// </summary>
    public interface IAircraftSystems
    {
        IUserAircraft Aircraft { get; }
        IBattery Battery { get; }
        IElectricalSwitch MasterSwitch { get; }
        IAircraftEngine[] Engines { get; }
        IFuelTank[] FuelTanks { get; }
        IFuelTank[] SelectedFuelTanks { get; }
        void Update(float dt);
        void AutoStart();
        void Dispose();
    }

    /// <summary>
    /// What the systems read from the aircraft that carries them.
    /// </summary>
    public interface IUserAircraft
    {
        AircraftConfiguration Configuration { get; }
        AircraftState State { get; }
        IAircraftPhysics Physics { get; }
        Atmosphere Atmosphere { get; }
    }

    public interface IAircraftEngine : IAircraftSubSystem
    {
        EngineDefinition Definition { get; }
        EngineState State { get; }
        float ThrottleLeverPosition { get; set; }
        float RPM { get; }
        /// <summary>Thrust in newtons along the aircraft's nose.</summary>
        float Thrust { get; }
        /// <summary>Fuel burnt, in kilograms per hour.</summary>
        float FuelFlow { get; }
        void Start();
        void Stop();
        /// <summary>Brings the engine to idle at once.</summary>
        void AutoStart();
    }

    public interface IAircraftJetEngine : IAircraftEngine
    {
        float N1 { get; }
        float N2 { get; }
    }

    public interface IAircraftPistonEngine : IAircraftEngine
    {
        /// <summary>Power delivered to the propeller, in horsepower.</summary>
        float Power { get; }
    }

    /// <summary>
    /// A fuel tank; capacity and remaining fuel are in kilograms.
    /// </summary>
    public interface IFuelTank
    {
        string Name { get; }
        double Capacity { get; }
        double Remaining { get; set; }
        double Level { get; }
    }

    public interface IElectricalSubSystemComponent
    {
        bool IsOn { get; set; }
        float ElectricalLoad { get; }
        float Amps { get; }
        IElectricalSubSystemComponent PowerSource { get; set; }
    }

    public interface IElectricalSwitch : IElectricalSubSystemComponent
    {
        bool IsSwitchOn { get; set; }
        void AddPoweredSubSystem(IElectricalSubSystemComponent subsystem);
    }

    public interface IBattery
    {
        float AmpsHr { get; }
        float PercentageRemaining { get; }
    }

    public interface IGPS
    {
        void Update(float DeltaTime);
    }
}
