using System;
using System.IO;
using Alvatec.Input;

namespace Alvatec.InfiniteRunway.Core
{
	public enum eAssignmentType
	{
		Primary,
		Alternate,
	}

	/// <summary>
	/// The ways a command can be bound.
	/// </summary>
	[Flags]
	public enum SupportedBindings
	{
		Key = 1,
		Button = 2,
		Axis = 4,
	}

	public class CommandExecutedEventArgs : EventArgs
	{
		public CommandExecutedEventArgs(SimulatorCommand command)
		{
			this.Command = command;
		}

		public SimulatorCommand Command { get; private set; }
	}

	/// <summary>
	/// Puts a button, an axis or a key on a command. InputService first takes the button or axis
	/// off any other command.
	/// </summary>
	public static class SimulatorCommands
	{
		public static void AssignButton(SimulatorCommand command, IControllerButton button)
		{
			command.ControllerButton = button;
		}

		public static void AssignAxis(SimulatorCommand command, IControllerAxis axis)
		{
			command.Axis = axis;
		}

		public static void AssignKey(SimulatorCommand command, IController keyboard, eAssignmentType assignment, Key key)
		{
			if (assignment == eAssignmentType.Alternate)
			{
				command.AlternateKeyboardKey = key;
			}
			else
			{
				command.KeyboardKey = key;
			}
		}
	}

	public static class Logger
	{
		public static void Log(string message)
		{
			Console.WriteLine(message);
		}
	}

	public static class SandboxHelper
	{
		/// <summary>
		/// Copies the whole source, from its start, onto the destination's current position.
		/// </summary>
		public static void Copy(Stream source, Stream destination)
		{
			if (source.CanSeek)
			{
				source.Seek(0L, SeekOrigin.Begin);
			}
			source.CopyTo(destination);
		}
	}
}
