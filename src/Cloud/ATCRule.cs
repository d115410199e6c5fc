/*
 * Serializable record of one rule in SessionConfiguration.Rules: a name, a scale, a standing hit,
 * a time and an enabled flag. Each property passes straight through to its private field.
 */
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway.Cloud
{
	[DataContractAttribute()]
	public class ATCRule
	{
		private string MyName;
		private float MyScale;
		private float MyStandingHit;
		private float MyTime;
		/// <summary>
		/// Until it is set or deserialized, Enabled is false and every number is zero.
		/// </summary>
		private bool MyEnabled;

		[DataMemberAttribute()]
		public string Name
		{
			get { return MyName; }
			set { MyName = value; }
		}

		[DataMemberAttribute()]
		public float Scale
		{
			get { return MyScale; }
			set { MyScale = value; }
		}

		[DataMemberAttribute()]
		public float StandingHit
		{
			get { return MyStandingHit; }
			set { MyStandingHit = value; }
		}

		[DataMemberAttribute()]
		public float Time
		{
			get { return MyTime; }
			set { MyTime = value; }
		}

		[DataMemberAttribute()]
		public bool Enabled
		{
			get { return MyEnabled; }
			set { MyEnabled = value; }
		}
	}
}
