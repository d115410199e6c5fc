/*
 * Serializable rating of one flight for one user. It holds a numeric value, a violation count,
 * penalty, bonus and final ratios, a date and free user data. Every serialized member carries an
 * explicit name, and the contract itself is named FlightRatings, not after the class.
 */
using System;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway.Cloud
{
	/// <summary>
	/// The contract name FlightRatings, not FlightRating, is what serializers match on.
	/// </summary>
	[DataContractAttribute(Name = "FlightRatings")]
	public class FlightRating
	{
		private string MyId;
		private int MyType;
		private string MyUserID;
		private string MyFlightID;
		private double MyValue;
		private int MyViolationCount;
		private float MyPenaltyRatio;
		private float MyBonusRatio;
		private float MyFinalRatio;
		private string MyUserData;

		/// <summary>
		/// The identifier is serialized as lower-case "id", while the other members keep their
		/// capitalized names.
		/// </summary>
		[DataMemberAttribute(Name = "id")]
		public string Id
		{
			get{ return MyId; }
			set{ MyId = value; }
		}

		/// <summary>
		/// Type has no data member attribute, so it is not written by a data contract serializer,
		/// and it stays 0 after deserialization.
		/// </summary>
		public int Type
		{
			get{ return MyType; }
			set{ MyType = value; }
		}

		[DataMemberAttribute(Name = "UserID")]
		public string UserID
		{
			get{ return MyUserID; }
			set{ MyUserID = value; }
		}

		[DataMemberAttribute(Name = "FlightID")]
		public string FlightID
		{
			get{ return MyFlightID; }
			set{ MyFlightID = value; }
		}

		[DataMemberAttribute(Name = "Value")]
		public double Value
		{
			get{ return MyValue; }
			set{ MyValue = value; }
		}

		[DataMemberAttribute(Name = "Date")]
		public DateTime Date { get; set; }

		[DataMemberAttribute(Name = "ViolationCount")]
		public int ViolationCount
		{
			get{ return MyViolationCount; }
			set{ MyViolationCount = value; }
		}

		[DataMemberAttribute(Name = "PenaltyRatio")]
		public float PenaltyRatio
		{
			get{ return MyPenaltyRatio; }
			set{ MyPenaltyRatio = value; }
		}
		[DataMemberAttribute(Name = "BonusRatio")]
		public float BonusRatio
		{
			get{ return MyBonusRatio; }
			set{ MyBonusRatio = value; }
		}
		[DataMemberAttribute(Name = "FinalRatio")]
		public float FinalRatio
		{
			get{ return MyFinalRatio; }
			set{ MyFinalRatio = value; }
		}
		[DataMemberAttribute(Name = "UserData")]
		public string UserData
		{
			get{ return MyUserData; }
			set{ MyUserData = value; }
		}
	}
}
