using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public class GridDefinitionBase
    {
        bool hasStar;
        double percentage;

        public bool HasStar
        {
            set
            {
            }
        }

        public double Percentage 
        {
            set
            {
            }
        }
    }

    public class ColumnDefinition : GridDefinitionBase
    {
        int start;
        int width;
        int actualWidth;

        public int Start
        {
            set
            {
            }
        }

        public int Width 
        {
            set
            {
            }
        }

        public int ActualWidth
        {
            set
            {
            }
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

        public string Binding
        {
            set
            {
            }
        }

        public string Header
        {
            set
            {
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
            }
        }
        
        public void SetBinding(Type parent, string propertyName)
        {
        }

        public string BindingStringFormat
        {
            set
            {
            }
        }

        internal void SetBinding(Type type)
        {
        }

        public void SetValueConverter(Type converterType)
        {
        }
    }
}
