/*
 * Sizes the rows and columns of a grid. Measure shares a total length among definitions in two
 * passes: fixed and percentage definitions take their pixels first, then star definitions split
 * what remains by weight. SetActual then tells each definition its start and size.
 * ColumnDefinition keeps these as Start and ActualWidth, and DataGridColumnDefinition adds a
 * header, an alignment and the reflection binding that turns each row's item into its cell text.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public class GridDefinitionBase
    {
        bool hasStar;
        /// <summary>
        /// For a star definition this is its weight. For any other definition a non-zero value is
        /// its share of the total, so 0.5 means half.
        /// </summary>
        double percentage;

        public bool HasStar
        {
            get { return hasStar; }
            set
            {
                hasStar = value;
            }
        }

        public double Percentage 
        {
            get { return percentage; }
            set
            {
                percentage = value;
            }
        }

        /// <summary>
        /// The size in pixels of a definition that is neither a star nor a share of the total.
        /// </summary>
        internal virtual int FixedSize { get { return 0; } }

        internal virtual void SetActual(int start, int size)
        {
        }

        /// <summary>
        /// Shares out total pixels: a fixed definition takes its size, a percentage its share of
        /// the total, and stars split what is left by their percentage (1 when none is given).
        /// No definitions give one part holding everything.
        /// </summary>
        internal static void Measure<T>(List<T> definitions, int total, out int[] starts, out int[] sizes) where T : GridDefinitionBase
        {
            // An empty list gives one part that starts at 0 and holds the whole total.
            if (definitions.Count == 0)
            {
                starts = new[] { 0 };
                sizes = new[] { total };
                return;
            }
            sizes = new int[definitions.Count];
            starts = new int[definitions.Count];
            int used = 0;
            double stars = 0;
            for (int i = 0; i < definitions.Count; i++)
            {
                T definition = definitions[i];
                // The first pass adds up star weights and the pixels of every other definition.
                if (definition.HasStar)
                    stars += definition.Percentage > 0 ? definition.Percentage : 1;
                else
                    sizes[i] = definition.Percentage > 0 ? (int)(definition.Percentage * total) : definition.FixedSize;
                // sizes[i] is still 0 for a star here, so used holds only fixed and percentage
                // pixels.
                used += sizes[i];
            }
            int start = 0;
            for (int i = 0; i < definitions.Count; i++)
            {
                T definition = definitions[i];
                // Example with a total of 1000: a fixed 100, a 0.2 share (200), and stars of
                // weight 1 and 3. used is 300, so the remaining 700 splits into 175 and 525, with
                // starts 0, 100, 300 and 475. When fixed sizes and shares exceed the total, the
                // stars get 0. Truncation can leave pixels unassigned: three weight-1 stars over
                // 100 get 33 each.
                if (definition.HasStar)
                    sizes[i] = (int)(Math.Max(0, total - used) * (definition.Percentage > 0 ? definition.Percentage : 1) / stars);
                starts[i] = start;
                start += sizes[i];
                // Starts run on in list order, so each start is the sum of the sizes before it.
                definition.SetActual(starts[i], sizes[i]);
            }
        }
    }

    public class ColumnDefinition : GridDefinitionBase
    {
        int start;
        int width;
        int actualWidth;

        public ColumnDefinition()
        {
        }

        /// <summary>
        /// A column of width pixels, or of percentage of the grid when that is not zero.
        /// </summary>
        public ColumnDefinition(float width, float percentage, bool hasStar = false)
        {
            // Width is kept as FixedSize even when a percentage is given; Measure uses it only
            // when Percentage is 0 and HasStar is false.
            Width = (int)width;
            Percentage = percentage;
            HasStar = hasStar;
        }

        public int Start
        {
            get { return start; }
            set
            {
                start = value;
            }
        }

        public int Width 
        {
            get { return width; }
            set
            {
                width = value;
            }
        }

        public int ActualWidth
        {
            get { return actualWidth; }
            set
            {
                actualWidth = value;
            }
        }

        public int Left { get { return start; } }
        /// <summary>
        /// Right is one past the last pixel: start 100 and width 50 give 150, where the next column
        /// starts.
        /// </summary>
        public int Right { get { return start + actualWidth; } }

        internal override int FixedSize { get { return width; } }

        internal override void SetActual(int start, int size)
        {
            Start = start;
            ActualWidth = size;
        }
    }

    public class DataGridColumnDefinition : ColumnDefinition
    {
        System.Reflection.PropertyInfo boundProperty;
        IAlvatecValueConverter converter;
        string bindingString;
        string headerString;
        Alvatec.Framework.HorizontalAlignment horizontalAlignment;
        string bindingStringFormat;

        /// <summary>
        /// The name of the property of each row's item that the column shows; without one the
        /// column shows the item itself.
        /// </summary>
        public string Binding
        {
            set
            {
                bindingString = value;
                // Clearing the cached property makes GetText look it up again for the next item.
                boundProperty = null;
            }
        }

        public string Header
        {
            get { return headerString; }
            set
            {
                headerString = value;
            }
        }

        public Alvatec.Framework.HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return horizontalAlignment;
            }
            set
            {
                horizontalAlignment = value;
            }
        }
        
        public void SetBinding(Type parent, string propertyName)
        {
            bindingString = propertyName;
            SetBinding(parent);
        }

        /// <summary>
        /// A composite format such as "{0:F1} kts" for the value.
        /// </summary>
        public string BindingStringFormat
        {
            set
            {
                bindingStringFormat = value;
            }
        }

        internal void SetBinding(Type type)
        {
            // Type.GetProperty returns null when no public property has that name; GetText then
            // gives empty text, or the format applied to null.
            boundProperty = string.IsNullOrEmpty(bindingString) ? null : type.GetProperty(bindingString);
        }

        /// <summary>
        /// The converter, made from its type, turns each value before it is formatted.
        /// </summary>
        public void SetValueConverter(Type converterType)
        {
            // CreateInstance needs a parameterless constructor on converterType, and the cast
            // throws when the type does not implement IAlvatecValueConverter.
            converter = (IAlvatecValueConverter)Activator.CreateInstance(converterType);
        }

        /// <summary>
        /// The text of the column's cell for item: the bound property's value (or the item),
        /// converted, then formatted.
        /// </summary>
        internal string GetText(object item)
        {
            if (item == null)
                return string.Empty;
            // The property is looked up again when it is missing or when the item is not of the
            // type that declares it, so items of another type are read through their own property
            // of the same name.
            if (!string.IsNullOrEmpty(bindingString) && (boundProperty == null || !boundProperty.DeclaringType.IsInstanceOfType(item)))
                SetBinding(item.GetType());
            // Three cases: a bound property gives its value, no binding name gives the item
            // itself, and a name that matched no property gives null.
            object value = boundProperty != null ? boundProperty.GetValue(item) : string.IsNullOrEmpty(bindingString) ? item : null;
            // The converter runs before formatting and is given the current culture.
            if (converter != null)
                value = converter.Convert(value, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
            // A format receives the value even when it is null. "{0:F1} kts" turns 12.34 into 12.3
            // kts where the decimal mark is a point, and an empty format gives empty text.
            if (bindingStringFormat != null)
                return string.Format(bindingStringFormat, value);
            return value == null ? string.Empty : value.ToString();
        }
    }
}
