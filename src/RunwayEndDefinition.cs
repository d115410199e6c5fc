using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// One end of a runway: its name, where its threshold lies in the world (x east, -z north),
    /// the heading of the runway from there, and the runway's length and width in meters.
    /// </summary>
    public class RunwayEndDefinition
    {
        public string Name { get; set; }

        public Vector3 Threshold { get; set; }

        public float Heading { get; set; }

        public float Length { get; set; }

        public float Width { get; set; }

        /// <summary>
        /// Whether a point lies on the runway's surface, seen from above.
        /// </summary>
        public bool Contains(Vector3 position)
        {
            float angle = MathHelper.ToRadians(Heading);
            var along = new Vector2((float)System.Math.Sin(angle), -(float)System.Math.Cos(angle));
            var offset = new Vector2(position.X - Threshold.X, position.Z - Threshold.Z);
            float distance = Vector2.Dot(offset, along);
            float side = along.X * offset.Y - along.Y * offset.X;
            return distance >= 0 && distance <= Length && System.Math.Abs(side) <= Width / 2;
        }
    }
}
