using System.Runtime.Serialization;
using Microsoft.Xna.Framework;
using ProtoBuf;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines an onboard camera state.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class AircraftCameraDefinition : Alvatec.Framework.NotifyPropertyChangedObject
	{
        /// <summary>
        /// The camera name.
        /// </summary>
        private string cameraName;

        /// <summary>
        /// Sets the name of the camera.
        /// </summary>
        /// <value>
        /// The name of the camera.
        /// </value>
		[DataMember, ProtoMember(1)]
		public string CameraName
		{
            set { }
		}


        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
		[DataMember, ProtoMember(2)]
		public Vector3 Position
		{
            set { }
		}



        /// <summary>
        /// The angle y.
        /// </summary>
        private float angleY;

        /// <summary>
        /// Sets the angle y.
        /// </summary>
        /// <value>
        /// The angle y.
        /// </value>
		[DataMember, ProtoMember(3)]
        public float AngleY
		{
            set { }
		}


        /// <summary>
        /// The angle x.
        /// </summary>
        private float angleX;

        /// <summary>
        /// Sets the angle x.
        /// </summary>
        /// <value>
        /// The angle x.
        /// </value>
		[DataMember, ProtoMember(4)]
        public float AngleX
		{
            set { }
		}


        /// <summary>
        /// The shake ratio.
        /// </summary>
        private float shakeRatio;

        /// <summary>
        /// Sets the shake ratio.
        /// </summary>
        /// <value>
        /// The shake ratio.
        /// </value>
		[DataMember, ProtoMember(5)]
        public float ShakeRatio
		{
            set { }
		}


        /// <summary>
        /// The is visible.
        /// </summary>
        private bool isVisible;

        /// <summary>
        /// Sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
		[DataMember, ProtoMember(6)]
		public bool IsVisible
		{
            set { }
		}


        /// <summary>
        /// The parent camera type.
        /// </summary>
        private string parentCameraType;

        /// <summary>
        /// Sets the type of the parent camera.
        /// </summary>
        /// <value>
        /// The type of the parent camera.
        /// </value>
        [DataMember, ProtoMember(7)]
        public string ParentCameraType
        {
            // The parent camera type is held as a string, so a typo here matches no camera type
            // and no compiler check catches it.
            set { }
        }


        /// <summary>
        /// The max angle y.
        /// </summary>
        private float maxAngleY;

        /// <summary>
        /// Sets the maximum angle y.
        /// </summary>
        /// <value>
        /// The maximum angle y.
        /// </value>
		[DataMember, ProtoMember(8)]
        public float MaxAngleY
		{
            set { }
		}


        /// <summary>
        /// The max angle x.
        /// </summary>
        private float maxAngleX;

        /// <summary>
        /// Sets the maximum angle x.
        /// </summary>
        /// <value>
        /// The maximum angle x.
        /// </value>
		[DataMember, ProtoMember(9)]
        public float MaxAngleX
		{
            set { }
		}		
	}
}
