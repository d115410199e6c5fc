/*
 * A text-only value with an empty unit. IsNumber is false, so only IsPopulated decides the no-data
 * text. Its Text setter keeps the string and marks it populated, and TextandUnit returns that
 * string as set, or null before any set.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class WxString : WxBase
    {
        private static string[] defUnitStrs = {""};
        private static string[] defFmtStrs = {""};
        private static Conversion[] defCnvDelegates = { Metric.CtoC };

        private string m_text;

        public WxString() : base(defUnitStrs, defCnvDelegates)
        {
        }

        public override bool IsNumber
        {
            get { return false; }
        }

        public override string Text
        {
            set
            {
                // text doesn't populate the value just the text
                m_text = value;
                IsPopulated = true;
            }
        }

        public override string TextandUnit
        {
            get { return m_text; }
        }
    }
}
