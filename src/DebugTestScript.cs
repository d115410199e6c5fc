/*
 * Debug script that, once the game starts, moves the aircraft to its start situation and writes a
 * holding call to the autopilot console. If a coordinate was given, it also prints it in degrees
 * and minutes and in decimal form, sets the aircraft's velocity to zero and waits for a
 * position-reached action. When that wait ends, it turns the autopilot off and shows an arrival
 * message. The coordinate can be set from outside but is read only inside Start.
 */
using Alvatec.Scripting;
using Microsoft.Xna.Framework;
using RunwayEngine.Chat.Services;
using System;
using System.Globalization;
using Alvatec.InfiniteRunway.Core;
using RunwayEngine.Chat;


namespace Alvatec.InfiniteRunway
{
    class DebugTestScript : InfiniteFlightScript
    {
        protected SituationStartLocation runway;
        public Coordinate? Coordinate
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
            InfiniteRunwayGame.Start(action =>
                {
                    SetStartPosition();
                    Autopilot.Console.Write("SIAM tower, experimental aircraft xy at Test Location, holding.");

                    // With no coordinate, the script stops after the holding call.
                    if (Coordinate != null)
                    {
                        // The place in degrees, also written as degrees and minutes.
                        double latitude = Coordinate.Value.Latitude;
                        double longitude = Coordinate.Value.Longitude;
                        // Degrees are truncated toward zero, and minutes come from the absolute
                        // fractional part. For example, longitude -122.25 gives -122 and 0.25 * 60
                        // = 15, shown as -122°15'; the N and W letters are constant text. The
                        // bracketed values use the invariant culture, so they always print with a
                        // decimal point.
                        Autopilot.Console.Write("Given Coordinates are " + (int)latitude + "°" + (int)(Math.Abs(latitude) % 1 * 60) + "' N  " + (int)longitude + "°" + (int)(Math.Abs(longitude) % 1 * 60) + "' W " + "[" + latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture) + "]");
                        action.Velocity = 0;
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
