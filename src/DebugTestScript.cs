using Alvatec.Scripting;
using Microsoft.Xna.Framework;
using RunwayEngine.Chat.Services;
using System;
using Alvatec.InfiniteRunway.Core;
using RunwayEngine.Chat;


namespace Alvatec.InfiniteRunway
{
    class DebugTestScript : InfiniteFlightScript
    {
        protected SituationStartLocation runway;
        public Coordinate Coordinate
        {
            set;
            private get;
        }
        public DebugTestScript()
        {
        }

        public override SituationStartLocation Situation
        {
            get { return runway; }
        }

        public DebugTestScript(Coordinate coord)
        {
            Coordinate = coord;
        }

        public override void Start()
        {
            GameManager.Start(action =>
                {
                    SetStartPosition();
                    Autopilot.Console.Write("SIAM tower, experimental aircraft xy at Test Location, holding.");

                    // With no coordinate, the script only sets the start position and writes the
                    // tower call.
                    if (Coordinate != null)
                    {
                        // Converts degrees and minutes to decimal degrees. For example, 37° 30'
                        // gives 37 + 30/60 = 37.5.
                        double latitude = (double)Coordinate.Latitude[0] + (double)Coordinate.Latitude[1] / 60;
                        double longitude = (double)Coordinate.Longitude[0] + (double)Coordinate.Longitude[1] / 60;
                        // The hemisphere letters are fixed text and do not change with the sign of
                        // the values.
                        Autopilot.Console.Write("Given Coordinates are " + Coordinate.Latitude[0] + "°" + Coordinate.Latitude[1] + "' N  " + Coordinate.Longitude[0] + "°" + Coordinate.Longitude[1] + "' W " + "[" + latitude + "," + longitude + "]");
                        action.Velocity = 0;
                        // Velocity is set to zero before waiting. The wait argument is 100000, and
                        // when the position is reached the autopilot is turned off and a message
                        // is shown.
                        action.WaitFor<PositionReachedAction>(100000, delegate
                        {
                            Autopilot.System.Enabled = false;
                            MessageHelper.ShowMessage("At given location", 47);
                        });
                    }
                });
        }
    }
}
