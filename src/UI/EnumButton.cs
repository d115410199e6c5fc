using System;
using System.Collections.Generic;
using System.Reflection;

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
        object boundObject;
        PropertyInfo boundProperty;

        /// <summary>
        /// The entry shown; its name is the button's text.
        /// </summary>
        public int CurrentIndex
        {
            set
            {
                currentIndex = value;
                Text = names[value];
            }
        }

        public EnumButton()
        {
            ButtonClicked += EnumButton_Clicked;
        }

        /// <summary>
        /// Each click shows the next value, after the last the first, and writes it to the bound
        /// property.
        /// </summary>
        void EnumButton_Clicked(object sender, System.EventArgs e)
        {
            if (values == null || values.Count == 0)
                return;
            CurrentIndex = (currentIndex + 1) % values.Count;
            boundProperty.SetValue(boundObject, values[currentIndex]);
        }

        /// <summary>
        /// Binds the button to an enum property of parent and shows the property's value.
        /// </summary>
        public void SetBinding(object parent, string propertyName)
        {
            boundObject = parent;
            boundProperty = parent.GetType().GetProperty(propertyName);
            boundEnum = boundProperty.PropertyType;
            names = new List<string>(Enum.GetNames(boundEnum));
            values = new List<object>();
            foreach (object value in Enum.GetValues(boundEnum))
                values.Add(value);
            CurrentIndex = Math.Max(0, values.IndexOf(boundProperty.GetValue(parent)));
        }
    }
}
