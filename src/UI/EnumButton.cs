using System;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.UI
{
    /// <summary>
    /// Button that steps through the names and values of a bound enum, tracking the current
    /// position by index.
    /// </summary>
    public class EnumButton : Button
    {
        int currentIndex;
        Type boundEnum;
        /// <summary>
        /// names and values are parallel lists; one index selects an entry in both.
        /// </summary>
        List<string> names;
        List<object> values;

        public int CurrentIndex
        {
            set { }
        }

        public EnumButton()
        {
        }

        void EnumButton_Clicked(object sender, System.EventArgs e)
        {
        }

        public override void SetBinding(object parent, string propertyName)
        {
        }
    }
}
