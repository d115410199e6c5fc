using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class WindDir : Direction
    {
        private string m_special;

        public WindDir()
        {
            // Null means no special direction text has been given.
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
