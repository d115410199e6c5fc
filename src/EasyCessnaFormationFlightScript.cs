/*
 * Easy Cessna formation mission. Start fills the plan header, adds the shared instruction and
 * navigation steps, builds the plan, sets a provocative altitude of 60 and hands over to the base.
 * SetStartPosition puts the aircraft, gear down, at the plan's last waypoint, heading for the
 * airport.
 */
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.Scripting;
using System.Linq;

namespace Alvatec.InfiniteRunway
{
    public class EasyCessnaFormationFlightScript : CessnaFormationFlightScript
    {
        public EasyCessnaFormationFlightScript()
        {
        }

        public override void Start()
        {
            this.flightPlan.Header = new FlightPlanHeader
            {
                CenterMarkers = 80,
                TargetTime = 38,
                LongTerm = this.longTerm
            };

            this.SetInitialData();

            // Each step that ends moves the plan on and toggles the console.
            this.actionRemove = delegate(ScriptAction action)
            {
                this.flightPlan.NextAction();
                DynamicConsole.Get().Toggle();
            };

            this.flightPlan.Create(this.actionRemove);

            Instance.ProvocativeAltitude = 60;

            base.Start();
        }

        public override void SetStartPosition()
        {
            // Last throws on an empty list, so the plan must already hold a waypoint.
            var arrivalExtension = this.flightPlan.Waypoints.Last();

            Instance.IsGearDown = true;
            Instance.Altitude = arrivalExtension.Altitude;
            Instance.Heading = arrivalExtension.Coordinate.Bearing(this.airport.Coordinate);
            Instance.Airspeed = arrivalExtension.Speed;
        }
    }
}
