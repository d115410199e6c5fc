using System;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Flight time ranking entry of a user.
	/// </summary>
	public class FlightTimeEntry
	{
		/// <summary>
		/// Username
		/// </summary>
		public string Username { get; set; }

		/// <summary>
		/// total logged hours of the user.
		/// </summary>
		public float TotalHours { get; set; }
 


		/// <summary>
		/// Position of the user in the ranking.
		/// </summary>
		public int Index { get; set; }
	}

	/// <summary>
	/// Landing count ranking entry of a user.
	/// </summary>
	public class LandingCountEntry
	{
		/// <summary>
		/// Username
		/// </summary>
		public string Username { get; set; }

		/// <summary>
		/// total logged landings of the user.
		/// </summary>
		public int LandingCount { get; set; }
 

		/// <summary>
		/// Position of the user in the ranking.
		/// </summary>
		public int Index { get; set; }
	}

	/// <summary>
	/// Mission ranking entry of a user.
	/// </summary>
	public class MissionRankingEntry
	{
		/// <summary>
		/// Username
		/// </summary>
		public string Username { get; set; }

		/// <summary>
		/// mission score of the user.
		/// </summary>
		public int Score { get; set; }
 
 

		/// <summary>
		/// Position of the user in the ranking.
		/// </summary>
		public int Index { get; set; }
	}
}
