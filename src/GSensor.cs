/*
 * Accumulates load readings for one sensor point. Callers set GForce and SideForce, then call
 * Update each frame, which keeps the peaks and the time integrals that scoring uses later.
 */
using Alvatec.Framework;
using Alvatec.Physics;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    public class GSensor
    {
        string name;
        float sideForce;
        float gForce;
        float maxSideForce;
        float maxGForce;

        float totalGForces;
        float sideForcesTotal;
        float offOneGTotal;

        public Vector3 Position { get; set; }

        public string Name { set { this.name = value; } get { return this.name; } }

        public float OffOneGTotal { set { this.offOneGTotal = value; } get { return this.offOneGTotal; } }

        #region Methods

        public void Update(float dt)
        {
            // Side force counts by its magnitude, both in the peak and in the integral.
            maxGForce = System.Math.Max(maxGForce, gForce);
            maxSideForce = System.Math.Max(maxSideForce, System.Math.Abs(sideForce));
            totalGForces += gForce * dt;
            sideForcesTotal += System.Math.Abs(sideForce) * dt;
            // Time spent away from 1 g, in g-seconds: holding 1.5 g for 2 s adds 1.0, and so does
            // holding 0.5 g for 2 s.
            offOneGTotal += System.Math.Abs(gForce - 1) * dt;
        }

        public float SideForce { set { this.sideForce = value; } get { return this.sideForce; } }

        public float GForce { set { this.gForce = value; } get { return this.gForce; } }

        public float MaxSideForce { set { this.maxSideForce = value; } get { return this.maxSideForce; } }

        public float MaxGForce { set { this.maxGForce = value; } get { return this.maxGForce; } }

        public float TotalGForces { set { this.totalGForces = value; } get { return this.totalGForces; } }

        public float SideForceTotal { set { this.sideForcesTotal = value; } get { return this.sideForcesTotal; } }
        #endregion Methods
    }
}
