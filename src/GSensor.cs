using Alvatec.Framework;
using Alvatec.Physics;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Holds g-force and side-force readings, peaks and totals for one point on the aircraft. Most
    /// members are write-only setters.
    /// </summary>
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

        public string Name { set { this.name = value; } }

        /// <summary>
        /// Total of the deviation from one g, as set by the owner.
        /// </summary>
        public float OffOneGTotal { get { return this.offOneGTotal; } set { this.offOneGTotal = value; } }

        #region Methods

        /// <summary>
        /// Called once per frame from UpdateGForces with the frame time: the load and side force
        /// the user aircraft feels, their peaks, and their totals over time.
        /// </summary>
        public void Update(float dt)
        {
            var state = Alvatec.InfiniteRunway.Core.InfiniteRunwayCore.Instance.Aircraft.State;
            // Felt over a tenth of a second, as a g-meter reads it, not the physics step's jolts.
            float rate = System.Math.Min(1, dt / 0.1f);
            this.gForce += (state.GForce - this.gForce) * rate;
            this.sideForce += (state.SideForce - this.sideForce) * rate;
            this.maxGForce = System.Math.Max(this.maxGForce, this.gForce);
            this.maxSideForce = System.Math.Max(this.maxSideForce, System.Math.Abs(this.sideForce));
            this.totalGForces += this.gForce * dt;
            this.sideForcesTotal += System.Math.Abs(this.sideForce) * dt;
            this.offOneGTotal += System.Math.Abs(this.gForce - 1) * dt;
        }

        public float SideForce { get { return this.sideForce; } set { this.sideForce = value; } }

        public float GForce { get { return this.gForce; } set { this.gForce = value; } }

        public float MaxSideForce { get { return this.maxSideForce; } set { this.maxSideForce = value; } }

        public float MaxGForce { get { return this.maxGForce; } set { this.maxGForce = value; } }

        public float TotalGForces { get { return this.totalGForces; } set { this.totalGForces = value; } }

        public float SideForceTotal { get { return this.sideForcesTotal; } set { this.sideForcesTotal = value; } }
        #endregion Methods ¥
    }
}
