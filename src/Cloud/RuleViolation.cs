/*
 * Serializable record of one rule violation on a flight, with a type, value, standing hit, date
 * and user data. Every member carries an explicit serialized name, and the contract is named
 * RuleViolations.
 */
using System;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway.Cloud
{
	[DataContractAttribute(Name = "RuleViolations")]
	public class RuleViolation
	{
		private string MyId;
		private int MyType;
		private string MyUserID;
		private string MyFlightID;
		private double MyValue;
		/// <summary>
		/// StandingHit is a double here, while ATCRule keeps its StandingHit as a float.
		/// </summary>
		private double MyStandingHit;
		private string MyUserData;

		[DataMemberAttribute(Name = "id")]
		public string Id
		{
			get{ return MyId; }
			set{ MyId = value; }
		}

		/// <summary>
		/// Here Type is a data member, unlike FlightRating.Type, so it is serialized.
		/// </summary>
		[DataMemberAttribute(Name = "Type")]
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

		[DataMemberAttribute(Name = "StandingHit")]
		public double StandingHit
		{
			get{ return MyStandingHit; }
			set{ MyStandingHit = value; }
		}

		[DataMemberAttribute(Name = "Date")]
		public DateTime Date { get; set; }

		[DataMemberAttribute(Name = "UserData")]
		public string UserData
		{
			get{ return MyUserData; }
			set{ MyUserData = value; }
		}
	}
}
