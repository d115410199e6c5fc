/*
 * Hard Cessna formation mission. Start fills the header, adds the shared steps and builds the plan
 * with a handler that advances it and toggles the console. It then calls AddNextAction and sets a
 * provocative altitude of 60 before the base Start. SetStartPosition starts the aircraft, gear
 * down, at the last waypoint facing the airport.
 */
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.Scripting;
using System.Linq;

namespace Alvatec.InfiniteRunway
{
    public class HardCessnaFormationFlightScript : CessnaFormationFlightScript
    {
        public HardCessnaFormationFlightScript()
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

            this.actionRemove = delegate(ScriptAction action)
            {
                this.flightPlan.NextAction();
                DynamicConsole.Get().Toggle();
            };

            this.flightPlan.Create(this.actionRemove);

            // Runs after Create, on the plan that Create has just built.
            this.flightPlan.AddNextAction();

            Instance.ProvocativeAltitude = 60;

            base.Start();
        }

        public override void Update(float dt)
        {
            base.Update(dt);
        }

        public override void SetStartPosition()
        {
            var arrivalExtension = this.flightPlan.Waypoints.Last();

            Instance.IsGearDown = true;
            Instance.Altitude = arrivalExtension.Altitude;
            Instance.Heading = arrivalExtension.Coordinate.Bearing(this.airport.Coordinate);
            Instance.Airspeed = arrivalExtension.Speed;
        }
    }
}
