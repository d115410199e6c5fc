/*
 * The saved binding of one simulator command. It holds the button and the axis it is bound to,
 * each as a device id plus an object name, along with its keys and its axis tuning. InputService
 * writes one of these per command and, on load, hands each to the command whose name matches.
 * protobuf-net uses each member's Order as its field number. Changing or reusing a number would
 * make files saved earlier read into the wrong member.
 */
using System.Runtime.Serialization;
using Alvatec.Input;

namespace Alvatec.InfiniteRunway.Core
{
	[DataContract]
	public class CommandSettings
	{
		string commandName;
		string buttonControllerDeviceId;
		string buttonControllerObjectName;
		string axisControllerDeviceId;
		string axisControllerObjectName;
		Key keyboardKey;
		Key alternateKey;
		Key modifierKey;
		int deadZone;
		float sensitivity;
		bool invert;
		/// <summary>
		/// The key ApplySettings uses to pair a saved entry with a registered command. An entry
		/// whose name matches no command is ignored.
		/// </summary>
		[DataMember(Order = 1)]
		public string CommandName
		{
			get
			{
				return this.commandName;
			}
			set
			{
				this.commandName = value;
			}
		}

		[DataMember(Order = 2)]
		public string ButtonControllerDeviceID
		{
			get
			{
				return this.buttonControllerDeviceId;
			}
			set
			{
				this.buttonControllerDeviceId = value;
			}
		}

		[DataMember(Order = 3)]
		public string ButtonControllerObjectName
		{
			get
			{
				return this.buttonControllerObjectName;
			}
			set
			{
				this.buttonControllerObjectName = value;
			}
		}

		[DataMember(Order = 4)]
		public string AxisControllerDeviceID
		{
			get
			{
				return this.axisControllerDeviceId;
			}
			set
			{
				this.axisControllerDeviceId = value;
			}
		}

		[DataMember(Order = 5)]
		public string AxisControllerObjectName
		{
			get
			{
				return this.axisControllerObjectName;
			}
			set
			{
				this.axisControllerObjectName = value;
			}
		}

		/// <summary>
		/// Primary, alternate and modifier keys are stored separately. AssignKey in InputService
		/// writes primary or alternate.
		/// </summary>
		[DataMember(Order = 6)]
		public Key KeyboardKey
		{
			get
			{
				return this.keyboardKey;
			}
			set
			{
				this.keyboardKey = value;
			}
		}

		[DataMember(Order = 7)]
		public Key AlternateKey
		{
			get
			{
				return this.alternateKey;
			}
			set
			{
				this.alternateKey = value;
			}
		}

		[DataMember(Order = 8)]
		public Key ModifierKey
		{
			get
			{
				return this.modifierKey;
			}
			set
			{
				this.modifierKey = value;
			}
		}
		public CommandSettings()
		{
		}

		/// <summary>
		/// Orders 9 to 11 come after the constructor in the file. The format stores only the field
		/// number, so their position in the source does not matter.
		/// </summary>
		[DataMember(Order = 9)]
		public int DeadZone
		{
			get
			{
				return this.deadZone;
			}
			set
			{
				this.deadZone = value;
			}
		}

		[DataMember(Order = 10)]
		public float Sensitivity
		{
			get
			{
				return this.sensitivity;
			}
			set
			{
				this.sensitivity = value;
			}
		}

		[DataMember(Order = 11)]
		public bool Invert
		{
			get
			{
				return this.invert;
			}
			set
			{
				this.invert = value;
			}
		}
	}
}
