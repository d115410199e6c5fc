/*
 * The object Settings writes to and reads from its XML file: one dictionary of named values.
 * KnownType lets the serializer handle InputSettings values stored as plain objects.
 */
namespace Alvatec.InfiniteRunway.Core.Utils
{
    using Alvatec.InfiniteRunway.Utils;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using ProtoBuf.Meta;

    [KnownType(typeof(InputSettings)), DataContract]
    public class SettingsContainer
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        [DataMember]
        public Dictionary<string, object> Properties { get { return properties; } set { properties = value; } }
    }
}
