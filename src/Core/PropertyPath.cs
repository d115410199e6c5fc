/*
 * Assigns one string value to every property in a list, each property on its own instance, by
 * converting the string to that property's type through reflection. PathInfo must be set to the
 * target list before SetValue runs. PropertyData pairs a PropertyInfo with the object the value is
 * set on. PropertyPathParser has only an empty constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Alvatec.InfiniteRunway.Core
{
  public class PropertyPath
  {
    /// <summary>
    /// Starts empty, so SetValue does nothing until PathInfo is assigned. The setter keeps the
    /// caller's list itself.
    /// </summary>
    List<PropertyData> _pathInfo = new List<PropertyData>();
    public List<PropertyData> PathInfo
    {
      set { _pathInfo = value; }
    }

    public void SetValue(string value)
    {
      for (int i = 0; i < _pathInfo.Count; i++)
      {
        // An entry is skipped without error when its type, or the underlying type for a nullable,
        // is not IConvertible.
        bool assignable = typeof(IConvertible).IsAssignableFrom(
          Nullable.GetUnderlyingType(_pathInfo[i].PropertyInfo.PropertyType) ?? _pathInfo[i].PropertyInfo.PropertyType);

        if (assignable)
        {
          object convertedValue;

          if (_pathInfo[i].PropertyInfo.PropertyType.FullName == "System.Char")
          {
            // The text is parsed as a double and truncated to a char code: "65.9" gives 65, which
            // is 'A'.
            convertedValue = Convert.ToChar((int)Convert.ToDouble(value));
          }
          else if (_pathInfo[i].PropertyInfo.PropertyType.FullName == "System.Decimal")
          {
            // Decimals also pass through double, so the string must parse as a double and is
            // limited to a double's precision.
            convertedValue = Convert.ToDecimal(Convert.ToDouble(value));
          }
          else
          {
            Type type = _pathInfo[i].PropertyInfo.PropertyType;

            // Nullable types don't implement IConvertible. This is
            // needed to handle cases in MyPlanesState where the
            // NotifyingProperty is a nullable int.
            //
            // We just take the type parameter from the nullableType
            // because the NotifyingProperty scheme will mangle the
            // nullable type.
            if (type.IsGenericType &&
              type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
              type = Nullable.GetUnderlyingType(
                this._pathInfo[i].PropertyInfo.PropertyType);
            }

            // A failed conversion throws here, and entries earlier in the list keep the values
            // already assigned.
            convertedValue = Convert.ChangeType(value, type);
          }

          _pathInfo[i].PropertyInfo.SetValue(_pathInfo[i].Instance, convertedValue, null);
        }
      }
    }

  }

  public class PropertyData
  {
    private PropertyInfo _propertyInfo;
    public PropertyInfo PropertyInfo
    {
      get { return _propertyInfo; }
      set { _propertyInfo = value; }
    }

    private object _instance;
    public object Instance
    {
      get { return _instance; }
      set { _instance = value; }
    }
  }

  // This class exists mostly for organization and classification; should we
  // decide that we need more complex parsing abilities in the future, this
  // class is where it is supposed to go.
  public class PropertyPathParser
  {
    public PropertyPathParser()
    {
    }
  }
}
