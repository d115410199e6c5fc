using System.Collections.Generic;
using System.IO;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Simulation.Scenery;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;

namespace Alvatec.Simulation.Aircraft
{
    /// <summary>
    /// The resource packages that ship with the program (Content/SceneryResources.json): each
    /// has the places a flight can start at and weather keyframes to fly in. The first is the
    /// world's, with no places of its own; the second the San Francisco Bay's, its runway ends in
    /// the order the scenery lists them.
    /// </summary>
    public class SceneryResources
    {
        static List<SceneryResources> packages;

        public List<SituationStartLocation> Situations { get; set; } = new List<SituationStartLocation>();

        public WeatherLayer Weather { get; set; } = new WeatherLayer();

        /// <summary>
        /// The visual reporting points of the package, which its scenery does not list.
        /// </summary>
        public List<FlightPlanWaypoint> Waypoints { get; set; } = new List<FlightPlanWaypoint>();

        /// <summary>
        /// A copy of the reporting point of that name from the packages; null when none has it.
        /// </summary>
        public static FlightPlanWaypoint FindWaypoint(string name)
        {
            foreach (var package in Packages)
            {
                var waypoint = package.Waypoints.Find(w => w.Name == name);
                if (waypoint != null)
                    return new FlightPlanWaypoint { ICAO = waypoint.ICAO, Name = waypoint.Name, Latitude = waypoint.Latitude, Longitude = waypoint.Longitude };
            }
            return null;
        }

        public static List<SceneryResources> Packages
        {
            get { return packages ?? (packages = JsonConvert.DeserializeObject<List<SceneryResources>>(File.ReadAllText(Path.Combine(FileSystem.ContentRoot, "SceneryResources.json")), new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace })); }
        }
    }

    /// <summary>
    /// A camera standing 200 m to the right of where the aircraft was when it was chosen, 10 m
    /// up, that turns to follow the aircraft.
    /// </summary>
    public class TowerCamera : CameraBase
    {
        Vector3 standing;

        public override void Create()
        {
            base.Create();
            this.standing = AircraftTransform.Translation + AircraftTransform.Right * 200 + Vector3.Up * 10;
        }

        public override void Update(float dt)
        {
            this.UpdateCameraPosition();
        }

        protected virtual void UpdateCameraPosition()
        {
            this.Position = this.standing;
            this.View = Matrix.CreateLookAt(this.standing, Aircraft.State.Position, Vector3.Up);
        }
    }
}
