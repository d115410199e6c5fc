/*
 * Models a reference ellipsoid from its two semi-axes and converts points between geodetic
 * latitude, longitude and altitude, earth-centred earth-fixed (ECEF) coordinates, and local
 * east-north-up (ENU) offsets. The constructor derives the flattening, the eccentricities and the
 * mean radius once, and the conversions read them. The ENU conversions go through ECEF and first
 * compute the origin's ECEF position with ConvertLLAToECEF. The array forms loop over the
 * single-point forms. Angles are radians, as Math.Sin and Math.Cos take them, and each ECEF or ENU
 * result is cast to float.
 */
using System;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    public class Datum
    {
        /// <summary>
        /// Working values of ConvertECEFToLLA, kept as instance fields: each call overwrites them,
        /// so they hold only the last conversion's intermediates.
        /// </summary>
        double ecefX;
        double ecefY;
        double ecefZ;
        double horizontalDistance;
        double reducedLatitudeTangent;
        double reducedLatitudeSecant;
        double latitudeTangent;
        double primeVerticalFactor;
        double primeVerticalRadius;
        double polarRadius;
        double radialDistance;

        public double SemiMajorAxis { get; private set; }
        public double SemiMinorAxis { get; private set; }
        public double SemiMajorAxisSquared { get; private set; }
        public double SemiMinorAxisSquared { get; private set; }
        public double Flattening { get; private set; }
        public double InverseFlattening { get; private set; }
        public double FirstEccentricity { get; private set; }
        public double FirstEccentricitySquared { get; private set; }
        public double SecondEccentricity { get; private set; }
        public double SecondEccentricitySquared { get; private set; }
        public double MeanRadius { get; private set; }

        static readonly Datum wgs84;
        public static Datum Wgs84 { get { return wgs84; } }

        /// <summary>
        /// Worked example with a = 2 and b = 1: flattening 0.5, inverse flattening 2, first
        /// eccentricity sqrt(3)/2 ≈ 0.866 (squared 0.75), second eccentricity sqrt(3) ≈ 1.732
        /// (squared 3), mean radius 5/3.
        /// </summary>
        public Datum(double semiMajorAxis, double semiMinorAxis)
        {
            if (semiMajorAxis < 0.0) throw new ArgumentOutOfRangeException("semiMajorAxis");
            if (semiMinorAxis < 0.0) throw new ArgumentOutOfRangeException("semiMinorAxis");
            this.SemiMajorAxis = semiMajorAxis;
            this.SemiMinorAxis = semiMinorAxis;
            this.SemiMajorAxisSquared = semiMajorAxis * semiMajorAxis;
            this.SemiMinorAxisSquared = semiMinorAxis * semiMinorAxis;
            // With equal axes u is 0, so the flattening is 0 and the double division makes
            // InverseFlattening positive infinity.
            var u = (semiMajorAxis - semiMinorAxis);
            this.Flattening = u / semiMajorAxis;
            this.InverseFlattening = semiMajorAxis / u;
            this.FirstEccentricity = Math.Sqrt((semiMajorAxis * semiMajorAxis - semiMinorAxis * semiMinorAxis)) / semiMajorAxis;
            this.FirstEccentricitySquared = FirstEccentricity * FirstEccentricity;
            this.SecondEccentricity = Math.Sqrt((semiMajorAxis * semiMajorAxis - semiMinorAxis * semiMinorAxis)) / semiMinorAxis;
            this.SecondEccentricitySquared = SecondEccentricity * SecondEccentricity;
            this.MeanRadius = (2 * semiMajorAxis + semiMinorAxis) / 3;
        }

        /// <summary>
        /// Geodetic to ECEF, with rn as the prime vertical radius written as a²/sqrt(a²cos²φ +
        /// b²sin²φ). Latitude 0, longitude 0 and altitude 0 give rn = a and the point (a, 0, 0). At
        /// latitude π/2, Z is (a²/b)(1 − e²), which equals b.
        /// </summary>
        public void ConvertLLAToECEF(ref Coordinate coordinateLLA, out Vector3D coordinateECEF)
        {
            double latitude = coordinateLLA.Latitude, longitude = coordinateLLA.Longitude, altitude = coordinateLLA.Altitude;

            double cosLatitude = Math.Cos(latitude);
            double sinLatitude = Math.Sin(latitude);
            double cosLongitude = Math.Cos(longitude);
            double sinLongitude = Math.Sin(longitude);

            double rn = this.SemiMajorAxisSquared/(Math.Sqrt(this.SemiMajorAxisSquared *
                                                            (cosLatitude * cosLatitude) +
                                                            this.SemiMinorAxisSquared * (sinLatitude * sinLatitude)));

            coordinateECEF.X = (float)((rn + altitude) * cosLatitude * cosLongitude);
            coordinateECEF.Y = (float)((rn + altitude) * cosLatitude * sinLongitude);
            coordinateECEF.Z = (float)((rn * (1 - this.FirstEccentricitySquared) + altitude) * sinLatitude);
        }

        /// <summary>
        /// Loops over sourceLLA's length, so destinationECEF must have at least as many elements or
        /// indexing throws.
        /// </summary>
        public void ConvertLLAToECEF(Coordinate[] sourceLLA, Vector3D[] destinationECEF)
        {
            for (int i = 0; i < sourceLLA.Length; i++)
            {
                ConvertLLAToECEF(ref sourceLLA[i], out destinationECEF[i]);
            }
        }

        /// <summary>
        /// A one-step closed form. The reduced latitude β comes from tan β = z·a/(p·b), where p is
        /// the distance from the polar axis. The geodetic latitude comes from tan φ = (z +
        /// e'²·b·sin³β)/(p − e²·a·cos³β), and the altitude is p/cos φ minus the prime vertical
        /// radius. Trace: X = a and Y = Z = 0 give longitude 0, tan β 0, sec β 1, tan φ 0, latitude
        /// 0, N = a and altitude 0.
        /// </summary>
        public void ConvertECEFToLLA(ref Vector3D coordinateECEF, out Coordinate coordinateLLA)
        {
            // Longitude comes first, from Atan2, which places it correctly in every quadrant
            // within (−π, π].
            coordinateLLA.Longitude = Math.Atan2(coordinateECEF.Y, coordinateECEF.X);

            ecefX = coordinateECEF.X;
            ecefY = coordinateECEF.Y;
            ecefZ = coordinateECEF.Z;

            horizontalDistance = Math.Sqrt(ecefX * ecefX + ecefY * ecefY);
            reducedLatitudeTangent = (ecefZ * SemiMajorAxis) / (horizontalDistance * SemiMinorAxis);
            // sec β = sqrt(1 + tan²β). In the next step tan β / sec β is sin β and 1 / sec β is
            // cos β, so β itself is never computed.
            reducedLatitudeSecant = Math.Sqrt(1 + reducedLatitudeTangent * reducedLatitudeTangent);
            latitudeTangent = (ecefZ + SecondEccentricitySquared * SemiMinorAxis * Math.Pow(reducedLatitudeTangent / reducedLatitudeSecant, 3)) /
                              (horizontalDistance - FirstEccentricitySquared * SemiMajorAxis * Math.Pow(1 / reducedLatitudeSecant, 3));
            coordinateLLA.Latitude = Math.Atan(latitudeTangent);
            primeVerticalFactor = 1 / Math.Sqrt(1 - FirstEccentricitySquared * (Math.Sin(coordinateLLA.Latitude) * Math.Sin(coordinateLLA.Latitude)));
            primeVerticalRadius = SemiMajorAxis * primeVerticalFactor;
            polarRadius = primeVerticalRadius * (1 - FirstEccentricitySquared);
            radialDistance = horizontalDistance / Math.Cos(coordinateLLA.Latitude);
            coordinateLLA.Altitude = radialDistance - primeVerticalRadius;
        }

        /// <summary>
        /// Loops over sourceECEF's length, so destinationLLA needs at least as many elements.
        /// </summary>
        public void ConvertECEFToLLA(Vector3D[] sourceECEF, Coordinate[] destinationLLA)
        {
            for (int i = 0; i < sourceECEF.Length; i++)
            {
                ConvertECEFToLLA(ref sourceECEF[i], out destinationLLA[i]);
            }
        }

        /// <summary>
        /// Subtracts the origin's ECEF position, then rotates by the origin's longitude λ and
        /// latitude φ, with X east, Y north and Z up. Example: from an origin at latitude 0 and
        /// longitude 0, a point 10 further along ECEF X gives east 0, north 0, up 10.
        /// </summary>
        public void ConvertECEFToENU(ref Vector3D sourceECEF, ref Coordinate originLLA, out Vector3D destinationENU)
        {
            double cosLongitude = Math.Cos(originLLA.Longitude);
            double sinLongitude = Math.Sin(originLLA.Longitude);
            double cosLatitude = Math.Cos(originLLA.Latitude);
            double sinLatitude = Math.Sin(originLLA.Latitude);

            double x = sourceECEF.X;
            double y = sourceECEF.Y;
            double z = sourceECEF.Z;

            Vector3D originECEF;
            ConvertLLAToECEF(ref originLLA, out originECEF);

            double dx = x - originECEF.X;
            double dy = y - originECEF.Y;
            double dz = z - originECEF.Z;

            destinationENU.X = (float)((-sinLongitude * dx) + (cosLongitude * dy));
            destinationENU.Y = (float)((-cosLongitude * sinLatitude * dx) - (sinLongitude * sinLatitude * dy) + (cosLatitude * dz));
            destinationENU.Z = (float)((cosLatitude * cosLongitude * dx) + (cosLatitude * sinLongitude * dy) + (sinLatitude * dz));
        }

        /// <summary>
        /// Each element goes through the single-point form, which recomputes the origin's ECEF
        /// position every time.
        /// </summary>
        public void ConvertECEFToENU(Vector3D[] sourceECEF, ref Coordinate originLLA, Vector3D[] destinationENU)
        {
            for (int i = 0; i < sourceECEF.Length; i++)
            {
                ConvertECEFToENU(ref sourceECEF[i], ref originLLA, out destinationENU[i]);
            }
        }

        /// <summary>
        /// Inverse of ConvertECEFToENU: it rotates by the transpose of the same orthonormal matrix,
        /// which undoes that rotation, then adds the origin's ECEF position. Example: east 0, north
        /// 0 and up 10 at origin (0, 0) give (a + 10, 0, 0).
        /// </summary>
        public void ConvertENUToECEF(ref Vector3D sourceENU, ref Coordinate originLLA, out Vector3D destinationECEF)
        {
            double cosLongitude = Math.Cos(originLLA.Longitude);
            double sinLongitude = Math.Sin(originLLA.Longitude);
            double cosLatitude = Math.Cos(originLLA.Latitude);
            double sinLatitude = Math.Sin(originLLA.Latitude);

            double east = sourceENU.X;
            double north = sourceENU.Y;
            double up = sourceENU.Z;

            Vector3D originECEF;
            ConvertLLAToECEF(ref originLLA, out originECEF);

            var originX = originECEF.X;
            var originY = originECEF.Y;
            var originZ = originECEF.Z;

            destinationECEF.X = (float)((-sinLongitude * east) - (cosLongitude * sinLatitude * north) + (cosLongitude * cosLatitude * up) + originX);
            destinationECEF.Y = (float)((cosLongitude * east) - (sinLongitude * sinLatitude * north) + (sinLongitude * cosLatitude * up) + originY);
            destinationECEF.Z = (float)((cosLatitude * north) + (sinLatitude * up) + originZ);
        }

        public void ConvertENUToECEF(Vector3D[] sourceENU, ref Coordinate originLLA, Vector3D[] destinationECEF)
        {
            for (int i = 0; i < sourceENU.Length; i++)
            {
                ConvertENUToECEF(ref sourceENU[i], ref originLLA, out destinationECEF[i]);
            }
        }

        /// <summary>
        /// Passes through ECEF in a temporary array sized from destinationENU, so destinationENU
        /// must be at least as long as sourceLLA.
        /// </summary>
        public void ConvertLLAtoENU(Coordinate[] sourceLLA, ref Coordinate originLLA, Vector3D[] destinationENU)
        {
            var ecef = new Vector3D[destinationENU.Length];
            ConvertLLAToECEF(sourceLLA, ecef);
            ConvertECEFToENU(ecef, ref originLLA, destinationENU);
        }

        /// <summary>
        /// The same path in reverse; the temporary array is sized from destinationLLA, which must
        /// be at least as long as sourceENU.
        /// </summary>
        public void ConvertENUtoLLA(Vector3D[] sourceENU, ref Coordinate originLLA, Coordinate[] destinationLLA)
        {
            var ecef = new Vector3D[destinationLLA.Length];
            ConvertENUToECEF(sourceENU, ref originLLA, ecef);
            ConvertECEFToLLA(ecef, destinationLLA);
        }

        /// <summary>
        /// Runs once, before Wgs84 is first read, and builds the instance from the Coordinate WGS84
        /// radii.
        /// </summary>
        static Datum()
        {
            wgs84 = new Datum(Coordinate.WGS84_equator_radius, Coordinate.WGS84_polar_radius);
        }
    }
}
