using System;
using System.Collections.Generic;

using BEPUphysics;
using BEPUphysics.Collidables;
using BEPUphysics.CollisionTests;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.Physics;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.ATC;
namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// UserAircraft represents the instance of on aircraft (at most one) that a user can control in the
	/// simulator. This aircraft is fully simulated with realistic flight dynamics as well as animation and
	/// special-effects processing.
	/// </summary>
	public class UserAircraft : AircraftBase
	{
	    #region Public Events

	    /// <summary>
	    /// Raised when the aircraft touches down. Crashed is raised separately when the aircraft
	    /// crashes.
	    /// </summary>
	    public event EventHandler AircraftLanded;
        public event EventHandler Crashed;
        
	    #endregion

	    #region Protected Fields

	    /// <summary>
	    /// A FIFO of saved states, so the oldest snapshot is dequeued first when rewinding or
	    /// trimming.
	    /// </summary>
	    protected Queue<SavedAircraftState> _aircraftStates;
	    
        #endregion
	    
	    #region Private Fields
	    
        private bool isBraking;
        /// <summary>
        /// The time since the last landing. It can be used to space out repeated landing events.
        /// </summary>
        private float timeSinceLastLanding;
        private float currentSteeringPrecentage;
        private Terrain terrainCollidable;
        /// <summary>
        /// The height samples for the terrain collidable. The sampling resolution and sample count
        /// fix the dimensions of this array.
        /// </summary>
        private float[,] terrainShapeHeights;
        private uint terrainCollidableSamplingResolution;
        private uint terrainCollidableSampleCount;
        private uint terrainCollidableSize;
        private float recordTime;

        /// <summary>
        /// A single static instance, because at most one user aircraft exists at a time.
        /// </summary>
        private static UserAircraft _instance;
        
        private IAircraftPhysics _physics;
        private Wing[] _wings;
        private float _fuselageDrag;
        private bool _isCrashed;
        private bool _enablePhysicsRendering;
        private bool _visible;
        private bool _useCrashCam;
        /// <summary>
        /// Simulator data held as text.
        /// </summary>
        private String _simulatorDataString;
        private bool _userControlled;
        private bool _disableAllDrag;
        
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAircraft"/> class.
        /// </summary>
        public UserAircraft()
		{
		}

        /// <summary>
        /// userControlled tells whether the user flies this aircraft rather than it being driven
        /// without user input.
        /// </summary>
        public UserAircraft(bool userControlled)
        {
        }
		#endregion

		#region AircraftPositioning
		/// <summary>
		/// Restores the aircraft to a state from about 15 seconds earlier, taken from
		/// _aircraftStates.
		/// </summary>
		public void Reset15SecondsAgo()
		{
		}
		#endregion
	}
}
