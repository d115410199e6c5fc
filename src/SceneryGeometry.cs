using System;
using System.Linq;
using ProtoBuf;

namespace Alvatec.Framework
{
    /// <summary>
    /// A point of earth-centred or local space in meters, in doubles.
    /// </summary>
    public struct Vector3D
    {
        public double X;
        public double Y;
        public double Z;
    }

    /// <summary>
    /// A point of the map: X is the longitude and Y the latitude, in degrees.
    /// </summary>
    [ProtoContract]
    public struct Vector2D
    {
        [ProtoMember(1)]
        public double X;
        [ProtoMember(2)]
        public double Y;

        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// The width and height of a RectangleD.
    /// </summary>
    public struct SizeD
    {
        public double Width;
        public double Height;
    }

    /// <summary>
    /// A rectangle of the map in degrees: X (Left) is the western longitude, Y (Top) the southern
    /// latitude, Width and Height grow east and north.
    /// </summary>
    [ProtoContract]
    public class RectangleD
    {
        public static readonly RectangleD Empty = new RectangleD();

        [ProtoMember(1)]
        public double X { get; set; }
        [ProtoMember(2)]
        public double Y { get; set; }
        [ProtoMember(3)]
        public double Width { get; set; }
        [ProtoMember(4)]
        public double Height { get; set; }

        public RectangleD()
        {
        }

        public RectangleD(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }
        public Vector2D Location { get { return new Vector2D(X, Y); } }
        public SizeD Size { get { return new SizeD { Width = Width, Height = Height }; } }

        public bool Intersects(RectangleD other)
        {
            return other.Left <= Right && Left <= other.Right && other.Top <= Bottom && Top <= other.Bottom;
        }

        public bool Contains(double x, double y)
        {
            return x >= Left && x <= Right && y >= Top && y <= Bottom;
        }

        public static bool operator ==(RectangleD a, RectangleD b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null || b is null) return false;
            return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        }

        public static bool operator !=(RectangleD a, RectangleD b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is RectangleD other && this == other;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(X, Y, Width, Height);
        }
    }

    /// <summary>
    /// The scenery buildings asked for around the place the view pans to; a finger let go of the
    /// view drops the request.
    /// </summary>
    public class BuildingRequest
    {
        public static BuildingRequest Instance { get; } = new BuildingRequest();

        public RectangleD Area { get; set; }

        public void CancelRequest()
        {
            Area = null;
        }
    }

    /// <summary>
    /// A list that several threads may fill and read: each change holds its lock, and going
    /// through it goes through a copy.
    /// </summary>
    public class SynchronizedCollection<T> : System.Collections.Generic.IEnumerable<T>
    {
        readonly System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        public void Add(T item)
        {
            lock (items) items.Add(item);
        }

        public void Clear()
        {
            lock (items) items.Clear();
        }

        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            lock (items) return items.ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
