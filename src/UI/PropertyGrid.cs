/*
 * Builds a scrolling list of editable rows, found by reflection on the properties of an object
 * chosen at run time. Setting SelectedObject clears the old rows and collects each property that
 * has a PropertyName attribute. It sorts them by the attribute's index and adds a heading whenever
 * the category changes. Each property then goes through AddingItem, where a handler may drop it,
 * before a PropertyItemControl row is made for it.
 */
using System;
using System.Collections.Generic;
using Alvatec.Framework;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway.UI
{
    /// <summary>
    /// A row about to be added; a handler that sets Cancel leaves it out.
    /// </summary>
    public class PropertyGridItemEventArgs : EventArgs
    {
        public PropertyItemDataModel Item { get; set; }
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Scrolling editor that builds one row per property of SelectedObject that carries a
    /// PropertyName attribute, in the order of the attributes' indexes, with a heading where the
    /// category changes.
    /// </summary>
    public class PropertyGrid : ScrollViewer
    {
        List<PropertyItemControl> controls;
        Grid grid;
        Canvas canvas;
		/// <summary>
		/// The height of each row; set it before SelectedObject, because rows take it when they are
		/// built.
		/// </summary>
		public int ItemHeight = 100;

        object selectedObject;

		string _currentCategory;
		
        public event EventHandler<PropertyGridItemEventArgs> AddingItem = delegate { };

        public object SelectedObject
        {
            set
            {
                selectedObject = value;
                CreateProperties();
            }
            get { return selectedObject; }
        }

        public override void Render(RenderingContext context)
        {
            base.Render(context);
        }

		void CreateProperties ()
		{
			// The children are copied first so removing them does not change the collection being
			// walked; each removed control is disposed.
			foreach (UIControl child in Children.ToArray())
			{
				RemoveChild(child);
				child.Dispose();
			}
			controls.Clear();
			// Reset so the first category always gets a heading.
			_currentCategory = null;
			if (selectedObject == null)
				return;
			var items = new List<SortableItem>();
			foreach (PropertyInfo property in selectedObject.GetType().GetProperties())
			{
				var nameAttribute = (PropertyNameAttribute)Attribute.GetCustomAttribute(property, typeof(PropertyNameAttribute));
				if (nameAttribute == null)
					continue;
				items.Add(new SortableItem
				{
					Property = property,
					NameAttribute = nameAttribute,
					ConverterAttribute = (ValueConverterAttribute)Attribute.GetCustomAttribute(property, typeof(ValueConverterAttribute)),
				});
			}
			// List.Sort is not stable, so properties with equal indexes may come out in any order.
			items.Sort((a, b) => a.NameAttribute.Index.CompareTo(b.NameAttribute.Index));
			foreach (SortableItem item in items)
			{
				// Properties without a category fall under the last heading. A heading appears
				// only when the category differs from the one before, so the sorted order decides
				// how many headings there are.
				if (item.NameAttribute.Category != null && item.NameAttribute.Category != _currentCategory)
				{
					Category = item.NameAttribute.Category;
					AddChild(new TextBlock { Text = _currentCategory, Height = 40, Foreground = UIResources.AccentColor, VerticalTextAlignment = VerticalAlignment.Bottom, Margin = new Margin(8, 0) });
				}
				// Only the converter's type is passed on; the row creates the converter.
				AddProperty(item.NameAttribute.Name, item.NameAttribute.Description, item.ConverterAttribute == null ? null : item.ConverterAttribute.Type, item.Property);
			}
		}
		
		class SortableItem
		{
			PropertyInfo _property;
			PropertyNameAttribute nameAttribute;
			ValueConverterAttribute valueConverterAttribute;

            public PropertyInfo Property
			{
				set { _property = value; }
				get { return _property; }
			}
			public PropertyNameAttribute NameAttribute
			{
                set { nameAttribute = value; }
                get { return nameAttribute; }
			}
			public ValueConverterAttribute ConverterAttribute
			{
                set { valueConverterAttribute = value; }
                get { return valueConverterAttribute; }
			}
		}
		
		public PropertyGrid()
		{
			controls = new List<PropertyItemControl>();
		}

        void AddProperty(string name, string desc, Type valueConverterType, PropertyInfo property)
        {
            var dataModel = new PropertyItemDataModel { Name = name, Description = desc, ValueConverter = valueConverterType, Property = property, Instance = selectedObject };
            var args = new PropertyGridItemEventArgs { Item = dataModel };
            // The handler sees the data model before any control exists for it.
            AddingItem(this, args);
            if (args.Cancel)
                return;
            // The row's index counts only kept rows, and the row uses it to shade every second
            // one.
            var control = new PropertyItemControl(this, controls.Count) { Height = ItemHeight };
            control.DataModel = dataModel;
            controls.Add(control);
            AddChild(control);
        }
		
		public string Category { set { _currentCategory = value; } }
    }
}
