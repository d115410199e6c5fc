// Stand-in for LibNoise for XNA (namespaces LibNoise.Xna and LibNoise.Xna.Generator), which no registry
// serves: the Perlin generator that the atmosphere's turbulence and the cameras' shake sample. As in
// libnoise, a sum of octaves of gradient coherent noise: each octave's frequency grows by Lacunarity
// and its amplitude shrinks by Persistence; the value is smooth, fixed by the seed, about -1 to 1.
using System;

namespace LibNoise.Xna
{
    /// <summary>How the noise eases between lattice points: linear, cubic or quintic.</summary>
    public enum QualityMode
    {
        Low,
        Medium,
        High
    }

    public abstract class ModuleBase
    {
        public abstract double GetValue(double x, double y, double z);
    }
}

namespace LibNoise.Xna.Generator
{
    public class Perlin : ModuleBase
    {
        public Perlin()
        {
        }

        public Perlin(double frequency, double lacunarity, double persistence, int octaves, int seed, QualityMode quality)
        {
            this.Frequency = frequency;
            this.Lacunarity = lacunarity;
            this.Persistence = persistence;
            this.OctaveCount = octaves;
            this.Seed = seed;
            this.Quality = quality;
        }

        public double Frequency { get; set; } = 1.0;
        public double Lacunarity { get; set; } = 2.0;
        public double Persistence { get; set; } = 0.5;
        public int OctaveCount { get; set; } = 6;
        public int Seed { get; set; }
        public QualityMode Quality { get; set; } = QualityMode.Medium;

        public override double GetValue(double x, double y, double z)
        {
            double value = 0, amplitude = 1;
            x *= this.Frequency;
            y *= this.Frequency;
            z *= this.Frequency;
            for (int octave = 0; octave < this.OctaveCount; octave++)
            {
                value += this.GradientCoherentNoise(x, y, z, this.Seed + octave) * amplitude;
                x *= this.Lacunarity;
                y *= this.Lacunarity;
                z *= this.Lacunarity;
                amplitude *= this.Persistence;
            }
            return value;
        }

        private double GradientCoherentNoise(double x, double y, double z, int seed)
        {
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y), z0 = (int)Math.Floor(z);
            double xs = this.Ease(x - x0), ys = this.Ease(y - y0), zs = this.Ease(z - z0);
            double Corner(int dx, int dy, int dz) => GradientNoise(x, y, z, x0 + dx, y0 + dy, z0 + dz, seed);
            double Lerp(double a, double b, double t) => a + (b - a) * t;
            double y0z0 = Lerp(Corner(0, 0, 0), Corner(1, 0, 0), xs), y1z0 = Lerp(Corner(0, 1, 0), Corner(1, 1, 0), xs);
            double y0z1 = Lerp(Corner(0, 0, 1), Corner(1, 0, 1), xs), y1z1 = Lerp(Corner(0, 1, 1), Corner(1, 1, 1), xs);
            return Lerp(Lerp(y0z0, y1z0, ys), Lerp(y0z1, y1z1, ys), zs);
        }

        private double Ease(double t)
        {
            switch (this.Quality)
            {
                case QualityMode.Low:
                    return t;
                case QualityMode.Medium:
                    return t * t * (3 - 2 * t);
                default:
                    return t * t * t * (t * (t * 6 - 15) + 10);
            }
        }

        /// <summary>
        /// The dot product of the lattice point's gradient, picked by hashing the point and the seed
        /// among the twelve cube-edge directions, with the offset from the lattice point.
        /// </summary>
        private static double GradientNoise(double x, double y, double z, int ix, int iy, int iz, int seed)
        {
            uint index = unchecked((uint)(1619 * ix + 31337 * iy + 6971 * iz + 1013 * seed));
            index ^= index >> 8;
            double dx = x - ix, dy = y - iy, dz = z - iz;
            switch ((index & 0xff) % 12)
            {
                case 0: return dx + dy;
                case 1: return -dx + dy;
                case 2: return dx - dy;
                case 3: return -dx - dy;
                case 4: return dx + dz;
                case 5: return -dx + dz;
                case 6: return dx - dz;
                case 7: return -dx - dz;
                case 8: return dy + dz;
                case 9: return -dy + dz;
                case 10: return dy - dz;
                default: return -dy - dz;
            }
        }
    }
}
