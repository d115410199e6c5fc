/*
 * Medium Spitfire formation mission: it supplies a step-end handler that also toggles the console
 * and otherwise uses the base plan unchanged. The aircraft starts, gear down, at the plan's last
 * waypoint, heading for the airport's coordinate, at that waypoint's altitude and speed.
 */
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.Scripting;
using System.Linq;

namespace Alvatec.InfiniteRunway
{
    public class MediumSpitfireFormationFlightScript : SpitfireFormationFlightScript
    {
        public MediumSpitfireFormationFlightScript()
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
            this.actionRemove = delegate(ScriptAction action)
            {
                this.flightPlan.NextAction();
                DynamicConsole.Get().Toggle();
            };

            base.Start();
        }
    }
}
