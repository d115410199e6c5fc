using System;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The light of the scene for the sun's place: the direction and colour of the sunlight, the
    /// ambient light, how lit the ground is, and the sky's colours at the zenith and the horizon
    /// (reddening as the sun sets, dark at night).
    /// </summary>
    public class ShadingData
    {
        public Vector3 LightDirection { get; private set; } = Vector3.Down;
        public Vector3 DiffuseColor { get; private set; } = Vector3.One;
        public Vector3 AmbientColor { get; private set; } = new Vector3(0.4f);
        public float GroundLight { get; private set; } = 1;
        public Color ZenithColor { get; private set; }
        public Color HorizonColor { get; private set; }

        public void Update(Atmosphere atmosphere)
        {
            float elevation = 90 - (float)atmosphere.SunZenithAngle;
            // Full daylight with the sun 10 degrees up, night with it 6 degrees down.
            float day = MathHelper.Clamp((elevation + 6) / 16, 0, 1);
            float sunset = MathHelper.Clamp(1 - Math.Abs(elevation - 2) / 10, 0, 1);
            LightDirection = -atmosphere.SunDirection;
            DiffuseColor = Vector3.Lerp(new Vector3(1, 0.6f, 0.35f), new Vector3(1, 0.97f, 0.9f), MathHelper.Clamp(elevation / 20, 0, 1)) * day * 0.8f;
            AmbientColor = new Vector3(0.06f, 0.07f, 0.1f) + new Vector3(0.4f) * day;
            GroundLight = 0.15f + 0.85f * day * (0.6f + 0.4f * MathHelper.Clamp(elevation / 30, 0, 1));
            ZenithColor = Color.Lerp(new Color(6, 8, 22), new Color(52, 104, 196), day);
            HorizonColor = Color.Lerp(Color.Lerp(new Color(22, 26, 42), new Color(176, 202, 228), day), new Color(232, 146, 86), sunset * 0.6f);
        }
    }
}
