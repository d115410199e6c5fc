/*
 * Weather part of SessionConfiguration: a global override string and an array of stations, each
 * pairing an ICAO code with a METAR string.
 */
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway.Cloud
{
	[DataContractAttribute()]
	public class WeatherStation
	{
		[DataMemberAttribute()]
		public string ICAO { get; set; }

		[DataMemberAttribute()]
		public string Metar { get; set; }
	}
	
	[DataContractAttribute()]
	public class WeatherSettings
	{
		[DataMemberAttribute()]
		public string GlobalOverride { get; set; }

		[DataMemberAttribute()]
		public WeatherStation[] WeatherStations { get; set; }
	}
}
