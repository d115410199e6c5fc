using System;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Reflection;

namespace Alvatec.InfiniteRunway.UI
{
	/// <summary>
	/// What one editor row needs: label, description, property, instance it is read from, and
	/// converter type.
	/// </summary>
	public class PropertyItemDataModel
	{
		string _description;
		string _name;
		PropertyInfo _property;
		object _instance;
		/// <summary>
		/// Type of the value converter, not an instance of it.
		/// </summary>
		Type _valueConverter;
		
		public string Description
		{
            set { _description = value; }
		}

		public string Name
		{
            set { _name = value; }
		}

		public PropertyInfo Property
        {
            set { _property = value; }
        }

		public object Instance
        {
            set { _instance = value; }
        }

        public System.Type ValueConverter
        {
            set { _valueConverter = value; }
        }

		public PropertyItemDataModel ()
		{
		}
	}

	/// <summary>
	/// One row of a PropertyGrid, holding a check box, value text or enum button for its property.
	/// </summary>
	public class PropertyItemControl : Grid
	{
		TextBlock NameTextBlock;
		TextBlock DescriptionTextBlock;
		CheckBox checkBox;
		TextBlock valueTextBlock;
		EnumButton enumButton;
		PropertyItemDataModel dataModel;
		PropertyGrid propertyGrid;

        public PropertyItemDataModel DataModel
        {
            set { }
        }

		public PropertyItemControl()
		{
		}

        void UpdateBindings ()
		{
		}
		
		/// <summary>
		/// Made by a PropertyGrid for the row at the given index.
		/// </summary>
		public PropertyItemControl(PropertyGrid propertyGrid, int index)
		{
		}

        public override void Render(RenderingContext context)
        {
        }
	}
}
