/*
 * Easy Spitfire formation mission: it supplies a step-end handler that also toggles the console,
 * lets the base build the plan and then calls AddNextAction once more. The aircraft starts, gear
 * down, at the last waypoint facing the airport.
 */
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.Scripting;
using System.Linq;

namespace Alvatec.InfiniteRunway
{
    public class EasySpitfireFormationFlightScript : SpitfireFormationFlightScript
    {
        public EasySpitfireFormationFlightScript()
        {
        }

        public override void SetStartPosition()
        {
            var arrivalExtension = this.flightPlan.Waypoints.Last();

            Instance.IsGearDown = true;
            Instance.Altitude = arrivalExtension.Altitude;
            Instance.Heading = arrivalExtension.Coordinate.Bearing(this.airport.Coordinate);
            Instance.Airspeed = arrivalExtension.Speed;
        }

        public override void Start()
        {
            // Assigned before base.Start so the base's ??= keeps it.
            this.actionRemove = delegate(ScriptAction action)
            {
                this.flightPlan.NextAction();
                DynamicConsole.Get().Toggle();
            };

            base.Start();

            this.flightPlan.AddNextAction();
        }
    }
}
