using System.ComponentModel;

namespace Alvatec.Framework
{
    /// <summary>
    /// Base of the definitions that tell listeners when one of their values changes; subclasses
    /// raise PropertyChanged themselves.
    /// </summary>
    public class NotifyPropertyChangedObject
    {
        public PropertyChangedEventHandler PropertyChanged;
    }
}
