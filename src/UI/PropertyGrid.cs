using System;
using System.Collections.Generic;
using Alvatec.Framework;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway.UI
{
    /// <summary>
    /// Scrolling editor that builds one row per property of SelectedObject.
    /// </summary>
    public class PropertyGrid : ScrollViewer
    {
        List<PropertyItemControl> controls;
        Grid grid;
        Canvas canvas;
		/// <summary>
		/// Pixel height of each row; public, so it can be set before properties are built.
		/// </summary>
		public int ItemHeight = 100;

        object selectedObject;

		/// <summary>
		/// Category named through Category; rows added afterwards fall under it.
		/// </summary>
		string _currentCategory;
		
        /// <summary>
        /// Empty default delegate, so it can be raised without a null check.
        /// </summary>
        public event EventHandler<PropertyGridItemEventArgs> AddingItem = delegate { };

        public object SelectedObject
        {
            set { }
        }

        public override void Render(RenderingContext context)
        {
        }

		void CreateProperties ()
		{
		}
		
		/// <summary>
		/// Holds a property together with its name and converter attributes.
		/// </summary>
		class SortableItem
		{
			PropertyInfo _property;
			PropertyNameAttribute nameAttribute;
			ValueConverterAttribute valueConverterAttribute;

            public PropertyInfo Property
			{
				set { _property = value; }
			}
			public PropertyNameAttribute NameAttribute
			{
                set { nameAttribute = value; }
			}
			public ValueConverterAttribute ConverterAttribute
			{
                set { valueConverterAttribute = value; }
			}
		}
		
		public PropertyGrid()
		{
		}

        /// <summary>
        /// Adds one row: name, description, optional converter type and property.
        /// </summary>
        void AddProperty(string name, string desc, Type valueConverterType, PropertyInfo property)
        {
        }
		
		public string Category { set { _currentCategory = value; } }
    }
}
