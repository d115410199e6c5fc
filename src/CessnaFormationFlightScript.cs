/*
 * Shared base for the Cessna formation-flight missions. SetInitialData puts an instruction step
 * into the flight plan header and adds a navigation leg to O'HARE V at 2500 and 150. The Easy,
 * Medium and Hard subclasses call it from Start after they have assigned the header.
 */
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.Scripting;

namespace Alvatec.InfiniteRunway
{
    public class CessnaFormationFlightScript : FormationFlightScript
    {
        protected SituationStartLocation startLocation;

        public override SituationStartLocation Situation
        {
            get
            {
                return this.startLocation;
            }
        }

        public CessnaFormationFlightScript()
        {
        }

        protected void SetInitialData()
        {
            var wptName = "O'HARE V";
            float altitude = 2500;
            float airspeed = 150;
            // The leg switches at the A380 script's section distance.
            float distanceToSwitch = A380FormationFlightScript.SectionMaxDistance;
            float windVelocity = 0;
            float gusts = 0;

            // Reads Header.Actions, so the header must already be assigned; each subclass assigns
            // it just before calling this.
            var actions = this.flightPlan.Header.Actions;

            actions.Add(Script.CreateAction(0, 40,
                delegate(ScriptAction action)
                {
                    DynamicConsole.Get().Show();
                    DynamicConsole.Get().Content = "<b>INSTRUCTIONS:</b><span>Follow the leader <b><font color=#BEF78C>9</font></b> at 2,500 feet until reaching <b><font color=#BEF78C>O'HARE V</font></b>. Then maintain 150KT and descend to 1,000 feet .</span>";
                },
                delegate(ScriptAction action, float dt)
                {
                    // The instruction step ends once more than 5 units of game time have passed
                    // since it started, or at once while the sync timer runs.
                    return InfiniteRunwayGame.GameTime - action.StartTimestamp > 5 || GlobalTimerManager.SyncTimerEnabled;
                }
            ));

            this.flightPlan.CreateNavigationAction(wptName, altitude, airspeed, distanceToSwitch, windVelocity, gusts, false);
        }
    }
}
