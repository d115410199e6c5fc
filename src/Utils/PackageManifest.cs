using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;

using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;

namespace Alvatec.InfiniteRunway.Utils
{
	/// <summary>
	/// Top-level manifest listing every downloadable package.
	/// </summary>
	[DataContract]
	public class PackagesManifest
	{
		PackageManifest[]packages;
		[DataMember]
		public DateTime UpdatedTime { set {  } }
		[DataMember]
		public PackageManifest[] Packages { get { return packages; } set { packages = value; } }
	}

	/// <summary>
	/// One content package; the serialized members describe it, the plain properties hold state
	/// computed on the device.
	/// </summary>
	[DataContract]
	public class PackageManifest
	{
		PackageType type;
		Version version;
		Version minSupportedVersion;
		string destination;
		string name;
		InfiniteFlight.DataTypes.PlatformID[]supportedPlatforms;
		string[] files;
		bool available;
		bool updateAvailable;
		bool notSupported;
		bool allFilesAvailable;
		[DataMember]
		public PackageType Type { get { return type; } set { type = value; } }
		[DataMember]
		public Version Version { get { return version; } set { version = value; } }
		[DataMember]
		public Version MinSupportedVersion { set { minSupportedVersion = value; } }
		[DataMember]
		public string Destination { get { return destination; } set { destination = value; } }
		/// <summary>
		/// Packages are identified by this id, which Dependencies refers to.
		/// </summary>
		[DataMember]
		public Guid PackageID { get; set; }
		[DataMember]
		public string Name { get { return name; } set { name = value; } }
		[DataMember]
		public InfiniteFlight.DataTypes.PlatformID[] SupportedPlatforms { set { supportedPlatforms = value; } }
		[DataMember]
		public string[] Files { get { return files; } set { files = value; } }
		/// <summary>
		/// Ids of other packages, matching their PackageID values.
		/// </summary>
		[DataMember]
		public Guid[] Dependencies { get; set; }

		/// <summary>
		/// These four flags have no DataMember, so they are never read from or written to the
		/// manifest.
		/// </summary>
		public bool Available { get { return available; } set { available = value; } }
		public bool UpdateAvailable { set { updateAvailable = value; } }
		public bool NotSupported { set { notSupported = value; } }
		public bool AllFilesAvailable { set { allFilesAvailable = value; } }
	}
}
