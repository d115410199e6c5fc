/*
 * Keeps the weight-point masses chosen for each aircraft in a protobuf file in the app data
 * folder. There is one entry per configuration ID, holding masses by weight-point name. UpdateData
 * captures a configuration into its entry, SaveData writes the whole set, LoadData reads it back
 * or starts empty, and Apply copies stored masses onto a configuration's weight points.
 */
using System;
using System.IO;
using Alvatec.InfiniteRunway.Core;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
	[ProtoContract]
	public class WeightAndBalanceSettings
	{
		/// <summary>
		/// FileSystem's static constructor creates AppDataRoot, so the folder exists before
		/// SaveData writes here.
		/// </summary>
		private static string WeightAndBalanceSettingsFilename = Path.Combine (FileSystem.AppDataRoot, "WeightAndBalance.pbf");
		private AircraftWeightAndBalanceData[] aircraftData;

		[ProtoMember (1)]
		public AircraftWeightAndBalanceData[] AircraftData {
			get { return aircraftData; }
			set {
				aircraftData = value;
			}
		}


		public WeightAndBalanceSettings ()
		{
			// Starting with an empty array lets UpdateData and Apply search without a null check.
			aircraftData = new AircraftWeightAndBalanceData[0];
		}

		public void UpdateData (AircraftConfiguration configuration, IFuelTank[] fuelTanks)
		{
			// The entry's point list is replaced, not merged. With null fuelTanks, every mass
			// comes from its weight point. Otherwise a tank of the same name supplies its
			// Remaining; for example, a "Left" tank at 800 overrides the "Left" point's mass.
			var entry = Array.Find (aircraftData, d => d.ID == configuration.ID);
			if (entry == null)
			{
				entry = new AircraftWeightAndBalanceData { ID = configuration.ID };
				aircraftData = aircraftData.Push (entry);
			}
			// A tank's fuel is the mass of the weight point of the same name.
			entry.WeightPoints = Array.ConvertAll (configuration.WeightPointDefinitions, w => new WeightPointEntry {
				Name = w.Name,
				Mass = (float)(Array.Find (fuelTanks ?? new IFuelTank[0], t => t.Name == w.Name)?.Remaining ?? w.Mass)
			});
		}

		public static void SaveData (WeightAndBalanceSettings data)
		{
			// File.Create overwrites any earlier file completely.
			using (var stream = File.Create (WeightAndBalanceSettingsFilename))
				Serializer.Serialize (stream, data);
		}

		/// <summary>
		/// The stored choices, or none when nothing was stored yet.
		/// </summary>
		public static WeightAndBalanceSettings LoadData ()
		{
			if (!File.Exists (WeightAndBalanceSettingsFilename)) return new WeightAndBalanceSettings ();
			using (var stream = File.OpenRead (WeightAndBalanceSettingsFilename))
				return Serializer.Deserialize<WeightAndBalanceSettings> (stream);
		}

		/// <summary>
		/// Gives the configuration's weight points the masses stored for them, by name.
		/// </summary>
		public void Apply (AircraftConfiguration configuration)
		{
			var entry = Array.Find (aircraftData, d => d.ID == configuration.ID);
			// Without a stored entry, the configuration keeps its current masses.
			if (entry == null || entry.WeightPoints == null) return;
			foreach (var point in configuration.WeightPointDefinitions)
			{
				// Points with no stored name keep their mass, and stored names the configuration
				// lacks are ignored. When a name is stored twice, the first match wins.
				var stored = Array.Find (entry.WeightPoints, w => w.Name == point.Name);
				if (stored != null) point.Mass = stored.Mass;
			}
		}
	}

	[ProtoContract]
	public class AircraftWeightAndBalanceData
	{
		private WeightPointEntry[] weightPoints;

		[ProtoMember (1)]
		public Guid ID {
			get; set;
		}

		[ProtoMember (2)]
		public WeightPointEntry[] WeightPoints {
			get { return weightPoints; }
			set {
				weightPoints = value;
			}
		}

		public AircraftWeightAndBalanceData ()
		{
		}
	}

	[ProtoContract]
	public class WeightPointEntry
	{
		private string name;
		private float mass;

		[ProtoMember (1)]
		public string Name {
			get { return name; }
			set {
				name = value;
			}
		}

		[ProtoMember (2)]
		public float Mass {
			get { return mass; }
			set {
				mass = value;
			}
		}

		public WeightPointEntry ()
		{
		}
	}
}
