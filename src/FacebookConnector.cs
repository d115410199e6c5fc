using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;
using Alvatec.Scripting;
using Alvatec.InfiniteRunway.Aircrafts;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Holds no state; the constructor is empty.
    /// </summary>
    public class FacebookConnector
    {
        #region Fields

        #endregion Fields ¥

        #region Constructors

        public FacebookConnector()
        {
        }

        #endregion Constructors ¥
    }
}
