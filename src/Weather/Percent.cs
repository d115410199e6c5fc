/*
 * A percentage with the unit "%" and no format, so Text falls back to "# %".
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Percent : WxBase
    {
        public enum Units { Percent = 0 };

        private static string[] unitStr = { "%" };
        private static Conversion[] cnvDelegates = { Metric.PtoP };
        
        public Percent() : base(unitStr, cnvDelegates)
        {
            
        }
    }
}
