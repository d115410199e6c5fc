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
        public float OffOneGTotal { set { this.offOneGTotal = value; } }

        #region Methods

        /// <summary>
        /// Called once per frame from UpdateGForces with the frame time.
        /// </summary>
        public void Update(float dt)
        {
        }

        public float SideForce { set { this.sideForce = value; } }

        public float GForce { set { this.gForce = value; } }

        public float MaxSideForce { set { this.maxSideForce = value; } }

        public float MaxGForce { set { this.maxGForce = value; } }

        public float TotalGForces { set { this.totalGForces = value; } }

        public float SideForceTotal { set { this.sideForcesTotal = value; } }
        #endregion Methods ¥
    }
}
