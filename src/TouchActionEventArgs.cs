using System;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// One finger's press, move or release: Index is its place in the frame's touch list, ID the
    /// finger's own id and TraveledDistance how far it has gone since it was pressed.
    /// </summary>
    public class TouchActionEventArgs : EventArgs
    {
        public TouchActionEventArgs(int index, Vector2 position, bool handled)
        {
            Index = index;
            Position = position;
            Handled = handled;
        }

        public int Index { get; private set; }
        public int ID { get; set; }
        public Vector2 Position { get; private set; }
        public float TraveledDistance { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// A gesture on the page that no control took: how far the finger moved since its last event
    /// (Delta), and while two fingers are down the distance between them (Distance, else 0).
    /// </summary>
    public class PinchActionEventArgs : EventArgs
    {
        public PinchActionEventArgs(Vector2 delta, float distance)
        {
            Delta = delta;
            Distance = distance;
        }

        public Vector2 Delta { get; private set; }
        public float Distance { get; private set; }
    }
}
