/*
 * A class with no members beyond an empty constructor.
 */
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    public class FacebookConnector
    {
        #region Fields

        #endregion Fields

        #region Constructors

        public FacebookConnector()
        {
        }

        #endregion Constructors
    }
}
