using System;
using Alvatec.InfiniteRunway.Core;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Stored weight and balance choices for all aircraft, serialized with protobuf.
	/// </summary>
	[ProtoContract]
	public class WeightAndBalanceSettings
	{
		private static string WeightAndBalanceSettingsFilename;
		private AircraftWeightAndBalanceData[] aircraftData;

		[ProtoMember (1)]
		public AircraftWeightAndBalanceData[] AircraftData {
			set {
			}
		}


		public WeightAndBalanceSettings ()
		{
		}

		/// <summary>
		/// Copies the current configuration and fuel tank contents into the stored data.
		/// </summary>
		public void UpdateData (AircraftConfiguration configuration, IFuelTank[] fuelTanks)
		{
		}

		public static void SaveData (WeightAndBalanceSettings data)
		{
		}
	}

	/// <summary>
	/// Per-aircraft entry, matched to an aircraft by ID.
	/// </summary>
	[ProtoContract]
	public class AircraftWeightAndBalanceData
	{
		private WeightPointEntry[] weightPoints;

		[ProtoMember (1)]
		public Guid ID {
			set {
			}
		}

		[ProtoMember (2)]
		public WeightPointEntry[] WeightPoints {
			set {
			}
		}

		public AircraftWeightAndBalanceData ()
		{
		}
	}

	/// <summary>
	/// Entries are matched by Name; renaming a weight point loses its stored mass.
	/// </summary>
	[ProtoContract]
	public class WeightPointEntry
	{
		private string name;
		private float mass;

		[ProtoMember (1)]
		public string Name {
			set {
			}
		}

		[ProtoMember (2)]
		public float Mass {
			set {
			}
		}

		public WeightPointEntry ()
		{
		}
	}
}
