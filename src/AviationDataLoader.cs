/*
 * A class with one AviationData field and a constructor that does nothing.
 */
using Alvatec.InfiniteRunway;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    public class AviationDataLoader
    {
        AviationData aviationData;

        public AviationDataLoader()
        {
        }
    }
}
