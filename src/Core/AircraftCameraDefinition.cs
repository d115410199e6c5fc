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
            get { return this.cameraName; }
            set { this.cameraName = value; }
		}


        /// <summary>
        /// The position.
        /// </summary>
        private Vector3 position;

        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
		[DataMember, ProtoMember(2)]
		public Vector3 Position
		{
            get { return this.position; }
            set { this.position = value; }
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
            get { return this.angleY; }
            set { this.angleY = value; }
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
            get { return this.angleX; }
            set { this.angleX = value; }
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
            get { return this.shakeRatio; }
            set { this.shakeRatio = value; }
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
            get { return this.isVisible; }
            set { this.isVisible = value; }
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
            get { return this.parentCameraType; }
            set { this.parentCameraType = value; }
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
            get { return this.maxAngleY; }
            set { this.maxAngleY = value; }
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
            get { return this.maxAngleX; }
            set { this.maxAngleX = value; }
		}		
	}
}
