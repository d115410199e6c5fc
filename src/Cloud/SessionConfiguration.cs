using System.Collections.Generic;
using System.Runtime.Serialization;
namespace Alvatec.InfiniteRunway.Cloud
{
	/// <summary>
	/// Session configuration for the grade session. It has information about the rules and 
	/// all the multiplayer environment tweaks and parameters.
	/// </summary>
	[DataContractAttribute()]
	public class SessionConfiguration
	{
		/// <summary>
		/// List of ATC rules. The player gets a rule violation when it fails to meet any of them.
		/// </summary>
		[DataMemberAttribute()]
		public List<ATCRule> Rules { get; set; }

		/// <summary>
		/// List of airspace rules. The player gets a rule violation when it fails to meet any of them.
		/// </summary>
		[DataMemberAttribute()]
		public List<AirspaceRule> Airspaces { get; set; }

		/// <summary>
		/// List of aircraft rules. The player gets a rule violation when it fails to meet any of them.
		/// </summary>
		[DataMemberAttribute()]
		public List<AircraftRule> Airplanes { get; set; }

		/// <summary>
		/// Session description.
		/// </summary>
		[DataMemberAttribute()]
		public string Description { get; set; }

		/// <summary>
		/// Flag that indicates if the session is to be graded.
		/// </summary>
		[DataMemberAttribute()]
		public bool EnableReporting { get; set; }

		/// <summary>
		/// Rules that define how multiplayer must deal with ATC controllers.
		/// </summary>
		[DataMemberAttribute()]
		public List<ATCControllerRule> ATCControllerRules { get; set; }

		/// <summary>
		/// Minimum standing required to login.
		/// </summary>
		[DataMemberAttribute()]
		public float MinStanding { get; set; }

		/// <summary>
		/// Minimum XP required to login.
		/// </summary>
		[DataMemberAttribute()]
		public int MinXP { get; set; }

		/// <summary>
		/// Flag that indicates if ATC is allowed in the session.
		/// </summary>
		[DataMemberAttribute()]
		public bool OpenATC { get; set; }

		/// <summary>
		/// Number of minutes the client is allowed to be inactive until the server kicks it off.
		/// </summary>
		[DataMemberAttribute()]
		public int Timeout { get; set; }

		/// <summary>
		/// Max transmission unit size allowed in Wifi networks. If MTU packages arrive more often 
		/// than expected an error message will be shown in the client, asking to change the MTU size.
		/// </summary>
		[DataMemberAttribute()]
		public int MTUWifi { get; set; }

		/// <summary>
		/// Max transmission unit size allowed in cellular networks. If MTU packages arrive more often 
		/// than expected an error message will be shown in the client, asking to change the MTU size.
		/// </summary>
		[DataMemberAttribute()]
		public int MTUCellular { get; set; }

		/// <summary>
		/// Flag that indicates if a client can control multiple frequencies.
		/// </summary>
		[DataMemberAttribute()]
		public bool AllowMultiFrequencyOperations { get; set; }

		/// <summary>
		/// ATC graded session's grade level. If set to zero there is no mid-session criteria change. 
		/// </summary>
		[DataMemberAttribute()]
		public int GradeLevel { get; set; }

		/// <summary>
		/// Weather applied to the session. It is null when the payload has no weather block.
		/// </summary>
		[DataMemberAttribute()]
		public WeatherSettings WeatherSettings { get; set; }
	}
}
