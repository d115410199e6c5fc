/*
 * Base for the Spitfire formation missions: Start builds the whole plan and then hands over to
 * FormationFlightScript. The plan flies to O'HARE V and to PASSE V, each leg followed by an
 * altitude gate, and then to WAKUP V. It then waits in turn for an altitude below 1200, a throttle
 * action at 0 and an airspeed below 130, followed by an elevator trim step and a last timed
 * action.
 */
#region Using directives

using Alvatec.Scripting;

#endregion

namespace Alvatec.InfiniteRunway
{
    public class SpitfireFormationFlightScript : FormationFlightScript
    {
        #region Fields

        protected SituationStartLocation startLocation;

        /// <summary>
        /// A leg ends this near (meters) its waypoint.
        /// </summary>
        public const float SectionMaxDistance = 1500;

        #endregion Fields

        #region Properties

        public override SituationStartLocation Situation
        {
            get
            {
                return this.startLocation;
            }
        }

        #endregion Properties

        #region Constructors

        public SpitfireFormationFlightScript()
        {
        }

        #endregion Constructors

        #region Methods

        public override void Start()
        {
            // Subclasses assign actionRemove before calling base.Start; theirs is kept.
            this.actionRemove ??= delegate(ScriptAction action)
            {
                this.flightPlan.NextAction();
            };

            // Set header
            this.flightPlan.Header = new FlightPlanHeader
            {
                CenterMarkers = 80,
                TargetTime = 30,
                LongTerm = this.longTerm
            };

            this.flightPlan.CreateNavigationAction("O'HARE V", 3500, 150, SpitfireFormationFlightScript.SectionMaxDistance, 0, 0, false);
            // O'HARE V must be crossed between 3000 and 3500, and the gate ends through
            // actionRemove.
            this.flightPlan.CreateAltitudeGateCross("O'HARE V", 3000, 3500, this.actionRemove);

            this.flightPlan.CreateNavigationAction("PASSE V", 2300, 135, SpitfireFormationFlightScript.SectionMaxDistance, 0, 0, false);
            this.flightPlan.CreateAltitudeGateCross("PASSE V", 2000, 2500, this.actionRemove);

            // This leg switches at 8500 instead of SectionMaxDistance.
            this.flightPlan.CreateNavigationAction("WAKUP V", 1000, 130, 8500);

            // Waits until the altitude is below 1200, running actionRemove when it ends.
            this.flightPlan.CreateAction(0, 300, this.actionRemove,
                delegate(ScriptAction action, float dt)
                {
                    return Instance.Altitude < 1200;
                }
            );

            this.flightPlan.CreateSimpleThrottleAction(0);
            this.flightPlan.CreateAction(0, 300, this.actionRemove,
                delegate(ScriptAction action, float dt)
                {
                    return Instance.Airspeed < 130;
                }
            );

            this.flightPlan.CreateSimpleElevatorTrimAction(0.08f, 25000);
            this.flightPlan.CreateAction(10, 300, this.actionRemove);

            // Called once all the steps exist; the Easy and Hard subclasses call it once more
            // after base.Start.
            this.flightPlan.AddNextAction();

            base.Start();
        }

        #endregion Methods
    }
}
