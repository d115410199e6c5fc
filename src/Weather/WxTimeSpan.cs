/*
 * A single-unit value, "T". Its Text override passes the base template through, which is "# T"
 * when no format is set.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class WxTimeSpan : WxBase
    {
        public enum Units { Default = 0 };

        private static String[] tmUnitStrs ={"T"};
        private static Conversion[] tmCnvDelegates ={Metric.DtoD};
        private static String[] defFmtStrs ={"#T"};

        public WxTimeSpan() : base(tmUnitStrs, tmCnvDelegates)
        {
        }

        public override string Text
        {
            get { return base.Text; }
        }
    }
}
