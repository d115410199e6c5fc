using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core;

// The model side of the other aircraft of a live session. The renderer of models is not rebuilt
// (Earth.cs stands in for it): these are the members the networked aircraft calls, keeping what
// they are given, so its smoothing, labels and state changes run; no model file is loaded.
namespace Alvatec.InfiniteRunway.ATC
{
    public enum AircraftStateType
    {
        Lights = 1,
        Parts = 2,
        Configuration = 3,
        Flaps = 4,
        Gear = 5,
        Spoilers = 6,
        Reverse = 7,
    }

    public partial class NetworkedAircraft
    {
        /// <summary>The values of the state changes received, by their type.</summary>
        public readonly Dictionary<AircraftStateType, float> States = new Dictionary<AircraftStateType, float>();

        public NetworkedAircraft(Guid id, string name)
        {
            this.ID = id;
            this.Name = name;
            this.entity = new AirplaneEntity();
            this.airplanePositions = new PositionReport[20];
            this.flightProgressStrip = new FlightProgressStrip { Name = name == null ? null : name.ToUpper() };
            this.startOrientation = this.endOrientation = this.currentOrientation = Quaternion.Identity;
            this.entity.LocalRotation = Quaternion.Identity;
        }

        public Guid Id { get { return this.ID; } }
        public PositionReport CurrentReport { get { return this.newState; } }
        /// <summary>When the last report came, in the manager's seconds.</summary>
        public float LastReportTime { get; set; }
        public AirplaneEntity AirplaneEntity { get { return this.entity; } }
        public string Label { get { return this.aircraftInfoString; } }

        /// <summary>
        /// Takes a new report: the last one becomes the start of the smoothing, the new one its end.
        /// </summary>
        internal void Report(PositionReport report, Vector3 location, Vector3 velocity, Coordinate coordinate)
        {
            report.Location = location;
            report.Velocity = velocity;
            this.Location = coordinate;
            this.lastState = this.newState ?? report;
            this.newState = report;
            this.endOrientation = Quaternion.CreateFromYawPitchRoll(MathHelper.ToRadians(-(float)report.Track), 0, 0);
            this.startOrientation = this.positionUpdateCount == 0 ? this.endOrientation : this.currentOrientation;
            this.startTimeStamp = this.currentTimeStamp;
            this.interpolationTime = 0;
            this.initialStep = this.positionUpdateCount < 2;
            this.UpdatePosition(report);
            if (this.initialStep)
                this.hermite.Init(ref this.lastState.Location, ref this.lastState.Velocity, ref this.newState.Location, ref this.newState.Velocity);
        }

        private void ApplyStateChange(AircraftStateType type, byte value)
        {
            this.States[type] = value;
        }

        private void ApplyStateChange(AircraftStateType type, float value)
        {
            this.States[type] = value;
        }
    }

    /// <summary>
    /// The update rate of the live world and the models known.
    /// </summary>
    public partial class HttpClient
    {
        public static readonly HttpClient Instance = new HttpClient();
        public static Version CurrentVersion = new Version(1, 0);
        public static int AirplaneUpdateIntervalMilliseconds = 250;
        public readonly Dictionary<Guid, object> AircraftModelCache = new Dictionary<Guid, object>();
    }

    /// <summary>
    /// The other aircraft as the renderer keeps them, and its clock in whole seconds.
    /// </summary>
    public class ArRenderer
    {
        public static readonly ArRenderer Instance = new ArRenderer();
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public long CurrentTime { get { return (long)clock.Elapsed.TotalSeconds; } }
        public readonly Dictionary<Guid, AirplaneEntity> Airplanes = new Dictionary<Guid, AirplaneEntity>();

        public void NeedToDisposeAirplane(Guid id)
        {
            Airplanes.Remove(id);
        }
    }

    public enum ContentType
    {
        Documents,
    }

    public static class Models
    {
        /// <summary>
        /// The texture at path, or a blank one where there is none.
        /// </summary>
        public static Texture2D LoadTexture2D(GraphicsDevice device, string path, ContentType type)
        {
            var texture = new Texture2D(device, 1, 1);
            texture.SetData(new[] { Color.White });
            return texture;
        }

        public static void Reload(this Texture2D texture, Texture2D from)
        {
            var data = new Color[texture.Width * texture.Height];
            from.GetData(0, new Rectangle(0, 0, Math.Min(from.Width, texture.Width), Math.Min(from.Height, texture.Height)), data, 0, Math.Min(from.Width, texture.Width) * Math.Min(from.Height, texture.Height));
            texture.SetData(data);
        }
    }

    /// <summary>
    /// The traffic settings of the multiplayer options: names hidden, how many labels, the model
    /// slots given out.
    /// </summary>
    public static class MultiplayerPage
    {
        public class TrafficSettings
        {
            public bool HideTrafficNames;
            public int LabelSetting;
        }

        public static readonly TrafficSettings APTrafficSettings = new TrafficSettings { LabelSetting = 3 };
        public static int CurrentTrafficModelCount;
    }

    public static class MultiplayerSettings
    {
        public static readonly AirplaneModelState[] Models = { AirplaneModelState.Normal };
    }

    public class GameState
    {
        public class MultiplayerState
        {
            public bool NoTrafficLabelLimit;
            public int TrafficLabelLimit;
        }

        public static readonly GameState Instance = new GameState();
        public readonly MultiplayerState Multiplayer = new MultiplayerState();
    }

    /// <summary>
    /// The multiplayer menu of the session that takes the state changes of the strips.
    /// </summary>
    public partial class GameMultiplayerMenu
    {
        public void HandleAircraftStateChange(FlightProgressStrip strip, AircraftStateInfo[] states)
        {
        }
    }

    public static partial class NetworkedSession
    {
        public static GameMultiplayerMenu Instance;
    }

    public class AircraftRepository
    {
        public static readonly AircraftRepository Instance = new AircraftRepository();

        /// <summary>
        /// No model files: none loads.
        /// </summary>
        public AircraftBase Load(string partsFile, bool shared, string textures, bool cockpit)
        {
            return null;
        }
    }

    public class AircraftSkin
    {
        public static readonly AircraftSkin Instance = new AircraftSkin();
        public string TexturesDirectory = "";
    }

    public class PartState
    {
        public bool Active;
        public float AnimationSpeed;
    }

    public class WingPartModel
    {
        public readonly PartState PartState = new PartState();
    }

    public class PartCollection
    {
        public WingPartModel GetPart(string name)
        {
            return null;
        }
    }

    public class AirportPartStateCollection
    {
        public void SetRelativePart(Guid baseID, string part)
        {
        }
    }

    public class AirportConfiguration
    {
        public Guid ID;
        public AirportPartStateCollection Parts;
    }

    public class ConfigurationCollection
    {
        public Guid BaseID;
        public Guid CurrentConfigurationID;
        public double FadeDuration;

        public AirportConfiguration GetAirportConfiguration(string id)
        {
            return null;
        }
    }

    public enum AircraftModelState
    {
        Default,
        PoweredUp,
        PoweredDown,
        PowerUp,
        PowerUpFast,
        PowerDown,
        PowerDownFast,
        EngFire,
    }

    /// <summary>
    /// The interface's sound effects; there is no sound device here, so none plays.
    /// </summary>
    public class SimpleAudioSource
    {
        public static SimpleAudioSource Instance = new SimpleAudioSource();

        public void PlayEffect(string name)
        {
        }
    }

    public class UserCredential
    {
        public string UserID;
    }
}

namespace Alvatec.InfiniteRunway.Core
{
    public partial class AircraftBase
    {
        public ConfigurationCollection AirportConfigurations;
        public PartCollection Parts;
        public bool ExteriorLightPrepass, LightPrepass, InteriorLightPrepass, Animation;
        public object Model;
        public string InstanceSuffix = "0";
        public AircraftModelState AircraftModelState, TempState;
        public ATCFlightStrip ATCFlightStrip;
        public UserCredential IFCUserCredential;
        public NetworkedAircraftFlightState FlightState;

        public void Init(bool initialStep)
        {
        }

        public void DisableHeadMotion()
        {
        }

        public void UpdateState(int milliseconds, bool animate)
        {
        }

        public void Dispose()
        {
        }
    }
}
