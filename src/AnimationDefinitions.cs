using System.Runtime.Serialization;
using Microsoft.Xna.Framework;
using Alvatec.Input;
using ProtoBuf;
using Alvatec.Framework;
using LibNoise.Xna;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.InfiniteRunway.Core;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework.Audio;
using Color = Microsoft.Xna.Framework.Color;
using BEPUphysics.CollisionTests;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The AnimationDefinitions.
    /// </summary>
    [DataContract, ProtoContract]
    public class AnimationDefinitions
    {
        protected float timeMultiplier;

        /// <summary>
        /// The animation type.
        /// </summary>
        private AnimationType animationType;

        /// <summary>
        /// The nodes.
        /// </summary>
        private string[] nodes;

        /// <summary>
        /// Sets the type of the animation.
        /// </summary>
        /// <value>
        /// The type of the animation.
        /// </value>
        [DataMember, ProtoMember(1)]
        public AnimationType AnimationType
        {
            get { return animationType; }
            set { animationType = value; }
        }

        /// <summary>
        /// Sets the nodes.
        /// </summary>
        /// <value>
        /// The nodes.
        /// </value>
        [DataMember, ProtoMember(2)]
        public string[] Nodes
        {
            get { return nodes; }
            set { nodes = value; }
        }

        
        /// <summary>
        /// The protobuf field numbers 1 to 3 identify these members in stored data. Renumbering or
        /// reusing one makes existing serialized animation definitions unreadable.
        /// </summary>
        [DataMember, ProtoMember(3)]
        public float TimeMultiplier
        {
            get { return timeMultiplier; }
            set { timeMultiplier = value; }
        }
    }
}
