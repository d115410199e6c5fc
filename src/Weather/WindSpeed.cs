using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class WindSpeed : Speed
    {
        private string m_special;

        public WindSpeed()
        {
            // Null means no special wind text has been given.
            m_special = null;
        }

        public string Special { set { m_special = value; } }

        public override string Text
        {
            get { return base.Text; }
        }

        /// <summary>
        /// Special text (such as VRB) stands in place of the number.
        /// </summary>
        public override string TextandUnit
        {
            get { return m_special ?? base.TextandUnit; }
        }
    }
}
