/*
 * Two attributes that tag members with metadata: one holds a display name, a description, an
 * ordering index and an optional category, and the other holds a converter type. Both may appear
 * more than once on a target and are not inherited.
 */
using System;

namespace Alvatec.InfiniteRunway.UI
{
	[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
	internal sealed class PropertyNameAttribute : Attribute
	{
		readonly string name;
		readonly string description;
		int index;
		string category;

		public PropertyNameAttribute(string name, string description, int index, string category)
		{
			this.name = name;
			this.description = description;
			this.index = index;
			this.category = category;
		}

		/// <summary>
		/// Category is left null here.
		/// </summary>
		public PropertyNameAttribute(string name, string description, int index)
		{
			this.name = name;
			this.description = description;
			this.index = index;
		}

		public string Name { get { return name; } }
		public string Description { get { return description; } }
		public int Index { get { return index; } private set { index = value; } }
		public string Category { set { category = value; } get { return category; } }
	}

	[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
	internal sealed class ValueConverterAttribute : Attribute
	{
		Type type;

		public ValueConverterAttribute(Type type)
		{
			this.type = type;
		}

		public Type Type { set { type = value; } get { return type; } }
	}
}
