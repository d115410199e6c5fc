using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class WxTime : WxBase
    {
        public enum Units { Gmt = 0, Local = 1 };
        
        private static String[] tmUnitStrs = 
        {
	        "Z", "L"
        };

        /// <summary>
        /// Index 0 pairs "Z" with the first conversion, and index 1 pairs "L" with the second.
        /// </summary>
        private static Conversion[] tmCnvDelegates = 
        {
	        Metric.MStoMS, Metric.MToMin
        };

        private static string[] defFmtStrs = { "#T #U" };

        public WxTime() : base(tmUnitStrs, tmCnvDelegates)
        {
        }

        /// <summary>
        /// Not numeric, so Text never compares the value against the NoData threshold.
        /// </summary>
        public override bool IsNumber
        {
            get { return false; }
        }

        /// <summary>
        /// The value is minutes from the start of the month: shown as day, hours and minutes.
        /// </summary>
        public override string TextandUnit
        {
            get { return TimeSpan.FromMinutes(m_cnvDelegates[m_unit].To(m_value)).ToString(@"d\ hh\:mm") + " " + UnitText; }
        }
    }
}
