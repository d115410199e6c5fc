using System.Collections.Generic;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Alvatec.Inputs
{
	/// <summary>
	/// The actions of a motion event, numbered as the platform's touch events number them.
	/// </summary>
	public static class MotionEvent
	{
		public const int ACTION_DOWN = 0;
		public const int ACTION_UP = 1;
		public const int ACTION_MOVE = 2;
	}

	/// <summary>
	/// Touches made from outside (the API's mouse): each pointer, by its ID, goes down, moves and
	/// comes up again where it last was, as the next frame's touches.
	/// </summary>
	public static class AndroidInput
	{
		static readonly Dictionary<int, Vector2> pointers = new Dictionary<int, Vector2>();

		/// <summary>
		/// A pointer that was not down goes down wherever it is first seen; the position of an
		/// ACTION_UP is not read.
		/// </summary>
		public static void AddMotionEvent(int action, float x, float y, int id)
		{
			lock (pointers)
			{
				bool down = pointers.ContainsKey(id);
				if (action == MotionEvent.ACTION_UP)
				{
					if (down)
					{
						TouchPanelManager.AddTouchEvent(new TouchLocation(id, TouchLocationState.Released, pointers[id]));
						pointers.Remove(id);
					}
					return;
				}
				pointers[id] = new Vector2(x, y);
				TouchPanelManager.AddTouchEvent(new TouchLocation(id, down ? TouchLocationState.Moved : TouchLocationState.Pressed, pointers[id]));
			}
		}
	}
}
