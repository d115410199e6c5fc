/*
 * Static record of the graphics capabilities, read by code such as Scenery to pick a shader.
 * Initialize must run once the game and its graphics device exist, and it fills in only
 * ProfileType.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public class DeviceProfile
    {
        #region Fields

        static ProfileType profileType;
        static Alvatec.InfiniteRunway.GLESVersion glesVersion;
        static bool fragmentPrecisionHigh;

        #endregion Fields

        #region Properties

        public static ProfileType ProfileType
        {
            get
            {
                return profileType;
            }
        }

        public static Alvatec.InfiniteRunway.GLESVersion GLESVersion
        {
            get
            {
                return glesVersion;
            }
        }

        public static bool FragmentPrecisionHigh
        {
            get
            {
                return fragmentPrecisionHigh;
            }
        }

        #endregion Properties

        #region Methods

        public static void Initialize()
        {
            var device = InfiniteRunwayGame.Instance == null ? null : InfiniteRunwayGame.Instance.GraphicsDevice;
            // Reach only when a game instance with a device reports the Reach profile; a missing
            // instance or device gives High.
            profileType = device != null && device.GraphicsProfile == GraphicsProfile.Reach ? ProfileType.Reach : ProfileType.High;
        }

        #endregion Methods
    }
}
