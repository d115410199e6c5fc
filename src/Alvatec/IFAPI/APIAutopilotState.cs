/*
 * Data contract for autopilot settings. Heading, climb rate, altitude and speed each pair an
 * enable flag with a float target, while bank angle and approach have only an enable flag. The
 * explicit DataMember names fix the wire names, so renaming a property does not change the
 * serialized form. Every field starts at false or 0, so a new instance describes everything
 * disengaged.
 */
using System.Runtime.Serialization;
using Alvatec.IFAPI;
namespace Alvatec.IFAPI
{
	[DataContract]
	public class APIAutopilotState
	{
        private bool _eheading = false;
        private bool _eclimbrate = false;
        private bool _ealtitude = false;
        private bool _espeed = false;
        private float _headingTarget = 0.0f;
        private float _climbRateTarget = 0.0f;
        private float _altitudeTarget = 0.0f;
        private float _speedTarget = 0.0f;

        /// <summary>
        /// Enabling bank angle has no target value to go with it, unlike the four paired settings
        /// above.
        /// </summary>
        private bool _ebankAngle = false;

        private bool _eapproach = false;

        [DataMember(Name = "EnableBankAngle")]
		public bool EnableBankAngle { get { return _ebankAngle; } set { _ebankAngle = value; } }

        [DataMember(Name = "EnableHeading")]
		public bool EnableHeading { get { return _eheading; } set { _eheading = value; } }

        [DataMember(Name = "EnableClimbRate")]
		public bool EnableClimbRate { get { return _eclimbrate; } set { _eclimbrate = value; } }

        [DataMember(Name="EnableAltitude")]
		public bool EnableAltitude { get { return _ealtitude; } set { _ealtitude = value; } }

        [DataMember(Name="EnableSpeed")]
		public bool EnableSpeed { get { return _espeed; } set { _espeed = value; } }

        /// <summary>
        /// A target is independent of its flag: setting TargetHeading does not set EnableHeading,
        /// and the target keeps its value while the flag is off.
        /// </summary>
        [DataMember(Name="TargetHeading")]
		public float TargetHeading { get { return _headingTarget; } set { _headingTarget = value; } }

        [DataMember(Name = "TargetClimbRate")]
		public float TargetClimbRate { get { return _climbRateTarget; } set { _climbRateTarget = value; } }

        [DataMember(Name = "TargetAltitude")]
		public float TargetAltitude { get { return _altitudeTarget; } set { _altitudeTarget = value; } }

        [DataMember(Name = "TargetSpeed")]
		public float TargetSpeed { get { return _speedTarget; } set { _speedTarget = value; } }

        [DataMember(Name="EnableApproach")]
		public bool EnableApproach
		{
			get { return _eapproach; }
			set {_eapproach = value;}
		}
	}
}
