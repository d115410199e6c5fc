using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Fixed values of the simulation.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// How much an onboard camera shakes in the air (degrees, for a ShakeRatio of 1) against the
        /// indicated airspeed (knots).
        /// </summary>
        public static TableInterpolator AircraftShakeAirModel
        {
            get { return new TableInterpolator(new float[] { 0, 80, 200, 350, 500 }, new float[] { 0, 0.05f, 0.12f, 0.25f, 0.4f }); }
        }

        /// <summary>
        /// How much an onboard camera shakes on the ground (degrees, for a ShakeRatio of 1) against
        /// the speed over the ground (knots).
        /// </summary>
        public static TableInterpolator AircraftShakeGroundModel
        {
            get { return new TableInterpolator(new float[] { 0, 5, 30, 80, 160 }, new float[] { 0, 0.1f, 0.35f, 0.6f, 0.8f }); }
        }

        /// <summary>
        /// Where scenery packs lie: on this device, under the content, and on the package host.
        /// </summary>
        public static class Scenery
        {
            public const string Path = "Scenery/1.0/";
            public const string RemotePath = "Scenery/1.0/";
        }

        /// <summary>
        /// The TCP port of the API for outside programs (InfiniteRunwayServer).
        /// </summary>
        public const int ipPortValue = 10111;

        /// <summary>
        /// The API's WebSocket port: the same commands after a WebSocket handshake.
        /// </summary>
        public const int webSocketPortValue = 10112;

        /// <summary>
        /// The UDP port on which the API server's address and port are announced to the local
        /// network.
        /// </summary>
        public const int broadcastPortValue = 15000;
    }
}
