using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Alvatec.InfiniteRunway
{
	public class TouchPanelManager : TouchPanelManagerBase
	{

		public static event EventHandler<TouchActionEventArgs> FingerPressed = delegate { };

		public static event EventHandler<TouchActionEventArgs> FingerReleased = delegate { };

		public static event EventHandler<TouchActionEventArgs> FingerMoved = delegate { };

		/// <summary>
		/// Static state, so every caller shares one set of finger counts.
		/// </summary>
		private static int[] FingersCountByType = new int[3];
		
		private static List<TouchLocation> eventsOverride = new List<TouchLocation>();
		private const int MouseFingerId = -1;
		private static bool mouseDown;
		private static Dictionary<int, Vector2> pressPositions = new Dictionary<int, Vector2>();
		private static List<TouchActionEventArgs> events = new List<TouchActionEventArgs>();
		
		/// <summary>
		/// The touches of the last frame.
		/// </summary>
		public static List<TouchActionEventArgs> Events { get { return events; } set { events = value; } }

		/// <summary>
		/// Queues a touch to be handled with the next frame's touches, after them; from any thread.
		/// </summary>
		public static void AddTouchEvent(TouchLocation location)
		{
			lock (eventsOverride)
				eventsOverride.Add(location);
		}
		
		/// <summary>
		/// Reads the fingers on the screen and the mouse, whose left button is one more finger, then
		/// the queued touches, and raises the events for them.
		/// </summary>
		public static void Update(float dt)
		{
			var state = new List<TouchLocation>(TouchPanel.GetState());
			int x, y;
			bool down = (SDL_GetMouseState(out x, out y) & 1) != 0;
			if (down || mouseDown)
				state.Add(new TouchLocation(MouseFingerId, down ? (mouseDown ? TouchLocationState.Moved : TouchLocationState.Pressed) : TouchLocationState.Released, new Vector2(x, y)));
			mouseDown = down;
			lock (eventsOverride)
			{
				state.AddRange(eventsOverride);
				eventsOverride.Clear();
			}
			ProcessTouchCollection(state);
		}
		
		/// <summary>
		/// The mouse position and buttons (left is bit 1) in the window as SDL's events leave them: the position
		/// follows a drag, where the global position that <see cref="Mouse.GetState()"/> reads stays at the press
		/// while a button is held, and a click on another window (an alert) does not press the window's button.
		/// </summary>
		[DllImport("libSDL2-2.0.so.0")]
		private static extern uint SDL_GetMouseState(out int x, out int y);

		internal static void ProcessTouchCollection(IList<TouchLocation> state)
		{
			events = new List<TouchActionEventArgs>();
			for (int index = 0; index < state.Count; index++)
			{
				TouchLocation location = state[index];
				var args = new TouchActionEventArgs(index, location.Position, false) { ID = location.Id };
				events.Add(args);
				switch (location.State)
				{
					case TouchLocationState.Pressed:
						pressPositions[location.Id] = location.Position;
						FingersDown = fingersDownCount + 1;
						FingerPressed(null, args);
						break;
					case TouchLocationState.Moved:
						Vector2 start;
						if (pressPositions.TryGetValue(location.Id, out start))
							args.TraveledDistance = Vector2.Distance(start, location.Position);
						FingerMoved(null, args);
						break;
					case TouchLocationState.Released:
						if (pressPositions.Remove(location.Id))
							FingersDown = fingersDownCount - 1;
						FingerReleased(null, args);
						break;
				}
			}
		}

		private static int fingersDownCount = 0;

		public static int FingersDown { get { return fingersDownCount; } set { fingersDownCount = value; } }
	}
}
