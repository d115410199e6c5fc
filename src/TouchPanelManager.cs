using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Alvatec.InfiniteRunway
{
	public class TouchPanelManager : TouchPanelManagerBase
	{

		/// <summary>
		/// The add and remove accessors store nothing, so handlers attached to these three events
		/// are never called.
		/// </summary>
		public static event EventHandler<TouchActionEventArgs> FingerPressed
		{
			add { }
			remove { }
		}

		public static event EventHandler<TouchActionEventArgs> FingerReleased
		{
			add { }
			remove { }
		}

		public static event EventHandler<TouchActionEventArgs> FingerMoved
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Static state, so every caller shares one set of finger counts.
		/// </summary>
		private static int[] FingersCountByType = new int[3];
		
		private static List<TouchLocation> eventsOverride = new List<TouchLocation>();
		
		public static List<TouchActionEventArgs> Events { set { } }

		public static void AddTouchEvent(TouchLocation location)
		{
		}
		
		public static void Update(float dt)
		{
		}
		
		private static void ProcessTouchCollection(IList<TouchLocation> state)
		{
		}

		private static int fingersDownCount = 0;

		public static int FingersDown { set { } }
	}
}
