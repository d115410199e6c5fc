using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// protobuf-net reads the DataContract and DataMember attributes, and takes each member's
	/// Order as its field number. A null list comes back as null, and ApplySettings skips it.
	/// </summary>
	[DataContract]
	public class InputSettings
	{
		List<CommandSettings> flightCommands;
		List<CommandSettings> simulatorCommands;

		[DataMember(Order = 1)]
		public List<CommandSettings> FlightCommands
		{
			get
			{
				return this.flightCommands;
			}
			set
			{
				this.flightCommands = value;
			}
		}

		[DataMember(Order = 2)]
		public List<CommandSettings> SimulatorCommands
		{
			get
			{
				return this.simulatorCommands;
			}
			set
			{
				this.simulatorCommands = value;
			}
		}
	}
}
