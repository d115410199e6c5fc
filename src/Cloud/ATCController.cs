/*
 * Plain data holders for the rules that SessionConfiguration carries in its ATCControllerRules,
 * Airplanes and Airspaces lists. Each property reads and writes one private backing field with no
 * checks, defaults or validation. Each property is marked as a data member, so it travels with the
 * configuration. A new instance has zero, false or null in every field until it is set or
 * deserialized.
 */
using System.Runtime.Serialization;
using Alvatec.InfiniteRunway.ATC;

namespace Alvatec.InfiniteRunway.Cloud
{
	/// <summary>
	/// Unlike the other two rule types here, this class has no DataContract attribute on it, only
	/// data member attributes on its properties.
	/// </summary>
	public class ATCControllerRule
	{
		private int MyATCRating;
		private AirportClassification MyMaxClass;
		/// <summary>
		/// The array is stored and returned as the same reference, so a change made through either
		/// the setter's argument or the getter's result is seen by both.
		/// </summary>
		private ATCEntityType[] MyAllowedEntityTypes;
		private int MyMaxRunways;
		private bool MyDisableFacilityLimits;
		private bool MyCanHardGhost;
		private bool MyCanSoftGhost;

		/// <summary>
		/// With no Name given, each data member is serialized under its property name, for example
		/// ATCRating.
		/// </summary>
		[DataMemberAttribute()]
		public int ATCRating
		{
			get { return MyATCRating; }
			set { MyATCRating = value; }
		}

		[DataMemberAttribute()]
		public AirportClassification MaxClass
		{
			get { return MyMaxClass; }
			set { MyMaxClass = value; }
		}

		[DataMemberAttribute()]
		public ATCEntityType[] AllowedEntityTypes
		{
			get { return MyAllowedEntityTypes; }
			set { MyAllowedEntityTypes = value; }
		}

		[DataMemberAttribute()]
		public int MaxRunways
		{
			get { return MyMaxRunways; }
			set { MyMaxRunways = value; }
		}

		[DataMemberAttribute()]
		public bool DisableFacilityLimits
		{
			get { return MyDisableFacilityLimits; }
			set { MyDisableFacilityLimits = value; }
		}

		[DataMemberAttribute()]
		public bool CanHardGhost
		{
			get { return MyCanHardGhost; }
			set { MyCanHardGhost = value; }
		}

		[DataMemberAttribute()]
		public bool CanSoftGhost
		{
			get { return MyCanSoftGhost; }
			set { MyCanSoftGhost = value; }
		}
	}

	[DataContractAttribute()]
	public class AircraftRule
	{
		private AircraftClass MyClass;
		private float MyMinValue;

		[DataMemberAttribute()]
		public AircraftClass Class
		{
			get { return MyClass; }
			set { MyClass = value; }
		}

		[DataMemberAttribute()]
		public float MinValue
		{
			get { return MyMinValue; }
			set { MyMinValue = value; }
		}
	}

	[DataContractAttribute()]
	public class AirspaceRule
	{
		private AirportClassification MyClass;
		private float MyMinValue;
		private float MyMinStanding;
		/// <summary>
		/// The property over this field is MaxAirplaneClass, so that, not ClassLimit, is the
		/// serialized name.
		/// </summary>
		private AircraftClass MyClassLimit;
		private bool MyEnabled;

		[DataMemberAttribute()]
		public AirportClassification Class
		{
			get { return MyClass; }
			set { MyClass = value; }
		}

		[DataMemberAttribute()]
		public float MinValue
		{
			get { return MyMinValue; }
			set { MyMinValue = value; }
		}

		[DataMemberAttribute()]
		public float MinStanding
		{
			get { return MyMinStanding; }
			set { MyMinStanding = value; }
		}

		[DataMemberAttribute()]
		public AircraftClass MaxAirplaneClass
		{
			get { return MyClassLimit; }
			set { MyClassLimit = value; }
		}

		[DataMemberAttribute()]
		public bool Enabled
		{
			get { return MyEnabled; }
			set { MyEnabled = value; }
		}
	}
}
