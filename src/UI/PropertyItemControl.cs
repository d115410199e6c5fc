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
            get { return _description; }
		}

		public string Name
		{
            set { _name = value; }
            get { return _name; }
		}

		public PropertyInfo Property
        {
            set { _property = value; }
            get { return _property; }
        }

		public object Instance
        {
            set { _instance = value; }
            get { return _instance; }
        }

        public System.Type ValueConverter
        {
            set { _valueConverter = value; }
            get { return _valueConverter; }
        }

		public PropertyItemDataModel ()
		{
		}
	}

	/// <summary>
	/// One row of a PropertyGrid, holding a check box, value text or enum button for its property:
	/// the name over the description on the left, the value on the right. A bool property is a
	/// check box and an enum a button that steps through its values, both writing back to the
	/// property; any other value is shown as text, through the row's converter when it has one.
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
		IAlvatecValueConverter converter;
		int index;

        public PropertyItemDataModel DataModel
        {
            set
            {
                dataModel = value;
                NameTextBlock.Text = value.Name;
                DescriptionTextBlock.Text = value.Description;
                converter = value.ValueConverter != null ? (IAlvatecValueConverter)Activator.CreateInstance(value.ValueConverter) : null;
                Type type = value.Property.PropertyType;
                UIControl valueControl;
                if (type == typeof(bool))
                {
                    checkBox = new CheckBox();
                    checkBox.Clicked += (s, e) => dataModel.Property.SetValue(dataModel.Instance, checkBox.Checked);
                    valueControl = checkBox;
                }
                else if (type.IsEnum)
                {
                    enumButton = new EnumButton();
                    enumButton.SetBinding(value.Instance, value.Property.Name);
                    valueControl = enumButton;
                }
                else
                {
                    valueTextBlock = new TextBlock { TextAlignment = Alvatec.Framework.HorizontalAlignment.Right, VerticalTextAlignment = Alvatec.Framework.VerticalAlignment.Center };
                    valueControl = valueTextBlock;
                }
                valueControl.Margin = new Margin(8, 8);
                AddChild(1, 0, 1, 2, valueControl);
                UpdateBindings();
            }
        }

		public PropertyItemControl()
		{
			ColumnDefinitions.Add(new ColumnDefinition(0f, 0.65f));
			ColumnDefinitions.Add(new ColumnDefinition(0f, 0.35f));
			RowDefinitions.Add(new RowDefinition(0f, 0.55f));
			RowDefinitions.Add(new RowDefinition(0f, 0.45f));
			NameTextBlock = new TextBlock { VerticalTextAlignment = Alvatec.Framework.VerticalAlignment.Bottom, Margin = new Margin(8, 0) };
			DescriptionTextBlock = new TextBlock { Foreground = UIResources.InactiveForegroundColor, FontSize = 15, Margin = new Margin(8, 0) };
			AddChild(0, 0, NameTextBlock);
			AddChild(0, 1, DescriptionTextBlock);
		}

        /// <summary>
        /// Shows the property's value as it is now, so changes made elsewhere appear.
        /// </summary>
        void UpdateBindings ()
		{
			if (dataModel == null)
				return;
			object value = dataModel.Property.GetValue(dataModel.Instance);
			if (checkBox != null)
				checkBox.Checked = (bool)value;
			if (valueTextBlock != null)
			{
				if (converter != null)
					value = converter.Convert(value, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
				valueTextBlock.Text = value == null ? string.Empty : value.ToString();
			}
		}
		
		/// <summary>
		/// Made by a PropertyGrid for the row at the given index.
		/// </summary>
		public PropertyItemControl(PropertyGrid propertyGrid, int index)
			: this()
		{
			this.propertyGrid = propertyGrid;
			this.index = index;
		}

        public override void Update(float p)
        {
            UpdateBindings();
            base.Update(p);
        }

        /// <summary>
        /// Every second row is shaded, and a line parts the rows.
        /// </summary>
        public override void Render(RenderingContext context)
        {
            if (index % 2 == 1)
                context.DrawRectangle(Bounds, Color.White * 0.05f);
            context.DrawRectangle(new Rectangle(Bounds.X, Bounds.Bottom - 1, Bounds.Width, 1), UIResources.InactiveForegroundColor * 0.4f);
            base.Render(context);
        }
	}
}
