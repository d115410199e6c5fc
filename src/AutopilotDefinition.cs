using System.Xml.Serialization;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using ProtoBuf;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Serialized by DataContract and protobuf-net. Tags 1 and 2 identify the two arrays in stored
    /// data.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class AutopilotDefinition
    {

        /// <summary>
        /// Controller collection
        /// </summary>
        PIDControllerDefinition[] controllers;

        /// <summary>
        /// Either array may be absent in stored data. In protobuf-net an empty array can be read
        /// back as null.
        /// </summary>
        [DataMember]
        [ProtoMember(1)]
        public PIDControllerDefinition[] Controllers
        {
			get { return controllers; } set { controllers = value; }
        }

        /// <summary>
        /// The (advanced, optional) definition for the aircraft control laws (e.g autothrottle, flight management system)
        /// </summary>
        AdvancedPIDControllerDefinition[] advancedDefinition;

        [ProtoMember(2)]
        [DataMember]
        public AdvancedPIDControllerDefinition[] AdvancedDefinition
        {
			get { return advancedDefinition; } set { advancedDefinition = value; }
        }

        /// <summary>
        /// A parameterless constructor is required by both serializers.
        /// </summary>
        public AutopilotDefinition()
        {
        }
    }
}
