/*
 * Runs a scripted demonstration flight. Once the game has started, it prints a first target
 * position to the autopilot console. Each time a PositionReachedAction wait completes, it prints
 * the next target, until a final arrival message. Control moves only through the nested completion
 * callbacks, so no target is printed before the previous wait ends.
 */
using Alvatec.Scripting;
using Microsoft.Xna.Framework;
using RunwayEngine.Chat.Services;
using System;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	internal class AirbusDemoScript : Script
	{
		/// <summary>
		/// Nothing is set up here; all work begins in Start.
		/// </summary>
		public AirbusDemoScript()
		{
		}

        public override void Start()
        {
            // Nothing in the lambda runs until Start invokes it with the action object whose
            // WaitFor calls chain the legs.
            InfiniteRunwayGame.Start(action =>
            {
                // Each leg is nested inside the previous leg's completion callback, so the
                // waypoints are demanded strictly in order. Every wait uses 15 and the chain ends
                // with the arrival message.
                Coordinate coordinate = new Coordinate(3112.9283, -12057.5407);
                // coordinate is one variable captured by every nested delegate; each leg reassigns
                // it before printing, so only its latest value is read.
                Autopilot.Console.Write("After take of demand millenium falcon at " + coordinate.HigherPrecisionLatitude + ", " + coordinate.HigherPrecisionLongitude);
                // The delegate passed here runs only when this wait completes, and it starts the
                // next leg.
                action.WaitFor<PositionReachedAction>(15, delegate
                {
                    // This same waypoint comes back after every other leg, so the route returns to
                    // it between the outlying points.
                    coordinate = new Coordinate(12285.0277, -1024.5555);
                    Autopilot.Console.Write("Demand " + coordinate.HigherPrecisionLatitude + ", " + coordinate.HigherPrecisionLongitude);
                    action.WaitFor<PositionReachedAction>(15, delegate
                    {
                        coordinate = new Coordinate(3771.0282, -12139.1668);
                        Autopilot.Console.Write("Demand " + coordinate.HigherPrecisionLatitude + ", " + coordinate.HigherPrecisionLongitude);
                        action.WaitFor<PositionReachedAction>(15, delegate
                        {
                            coordinate = new Coordinate(12285.0277, -1024.5555);
                            Autopilot.Console.Write("Demand " + coordinate.HigherPrecisionLatitude + ", " + coordinate.HigherPrecisionLongitude);
                            action.WaitFor<PositionReachedAction>(15, delegate
                            {
                                coordinate = new Coordinate(4389.9728, -12222.6122);
                                Autopilot.Console.Write("Demand " + coordinate.HigherPrecisionLatitude + ", " + coordinate.HigherPrecisionLongitude);
                                action.WaitFor<PositionReachedAction>(15, delegate
                                {
                                    coordinate = new Coordinate(12285.0277, -1024.5555);
                                    Autopilot.Console.Write("Demand " + coordinate.HigherPrecisionLatitude + ", " + coordinate.HigherPrecisionLongitude);
                                    action.WaitFor<PositionReachedAction>(15, delegate
                                    {
                                        // This final target differs from the returning waypoint,
                                        // and reaching it leads to the arrival message.
                                        coordinate = new Coordinate(12549.8856, -436.3610);
                                        Autopilot.Console.Write("Demand " + coordinate.HigherPrecisionLatitude + ", " + coordinate.HigherPrecisionLongitude);
                                        action.WaitFor<PositionReachedAction>(15, delegate
                                        {
                                            // The chain ends with this print; nothing further is
                                            // started.
                                            Autopilot.Console.Write("Destination LO28 reached!");
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            }); 
        }
    }
}
