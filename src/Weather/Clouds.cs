using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Clouds : WxString
    {
        public enum How { LessThan = 0, Exact = 1, GreaterThan = 2 };

        /// <summary>
        /// Stays null until assigned, because the constructor does not create it.
        /// </summary>
        public LDistance Height;

        private How m_how;

        public Clouds()
        {
        }

        public string Cumulus { set { } }
        public How HowTo { set { m_how = value; } }

        public override string TextandUnit
        {
            get;
        }
    }
}
