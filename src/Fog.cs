using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The haze the scene fades into with distance: clear up to Start, all haze, of the horizon's
    /// colour, from End on, which is as far as the weather lets one see.
    /// </summary>
    public class Fog
    {
        public float Start { get; private set; }
        public float End { get; private set; } = 50000;
        public Vector3 Color { get; private set; } = Vector3.One;

        public void Update(Atmosphere atmosphere, ShadingData shading)
        {
            End = MathHelper.Max(atmosphere.Visibility, 100);
            Start = End / 10;
            Color = shading.HorizonColor.ToVector3();
        }
    }
}
