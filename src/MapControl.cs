using System.Collections.Generic;
using System.Runtime.Serialization;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Alvatec.InfiniteRunway.Input;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Storage;
using Alvatec.InfiniteRunway.UI;

using MapItemList = Alvatec.Framework.SynchronizedCollection<Alvatec.InfiniteRunway.MapItem>;
using AirportList = Alvatec.Framework.SynchronizedCollection<Alvatec.InfiniteRunway.AirportItem>;
using FixList = Alvatec.Framework.SynchronizedCollection<Alvatec.InfiniteRunway.FixMapItem>;
using WaypointList = Alvatec.Framework.SynchronizedCollection<Alvatec.InfiniteRunway.UserWaypointMapItem>;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Map display options; only the first three properties are serialized.
	/// </summary>
	[DataContract]
	public class MapSettings
	{
		bool showNavaids;
		bool showFixes;
		bool showAirways;
		bool showTerrain;
		bool hideNonILSApproaches;
		bool showAirspaces;
		bool showTerrainWarning;
		bool hideUncontrolledAirports;

		[DataMember]
		[PropertyName("Show Navaids", "Show Navaids in the Map (VOR, NDB...)",1)]
		public bool ShowNavaids { set { showNavaids = value; } }
		[DataMember]
		[PropertyName ( "Show Fixes", "Show Fixes in the Map",2 )]
		public bool ShowFixes { set { showFixes = value; } }
		/// <summary>
		/// Shares index 2 with Show Fixes, so the order of these two is not set by index.
		/// </summary>
		[ PropertyName ( "Show Airways", "Show Airways in the Map",2 )]
		[DataMember]
		public bool ShowAirways { set { showAirways = value; } }
		/// <summary>
		/// The properties from here on have no DataMember, so their values are not kept in
		/// serialized settings.
		/// </summary>
		public bool ShowTerrain { set { showTerrain = value; } }
		public bool HideNonILSApproaches { set { hideNonILSApproaches = value; } }

		public bool ShowAirspaces { set { showAirspaces = value; } }
		public bool ShowTerrainWarning { set { showTerrainWarning = value; } }
		public bool HideUncontrolledAirports { set { hideUncontrolledAirports = value; } }
	}

	/// <summary>
	/// Base of everything drawn on the map; also usable wherever an IWaypoint is expected.
	/// </summary>
	public class MapItem:IWaypoint
	{
		/// <summary>
		/// Public field, so it is not a property and is not checked on set.
		/// </summary>
		public bool force;
		public Coordinate Location { set { } }
		public virtual void Measure ( RenderingContext context )
		{

		}
		public RectangleD Bounds { set { } }
		public virtual string ICAO { get; set; }
		public virtual string Name { get; set; }
	}

	public class VORMapItem : MapItem
	{
		VOR vor;
		public VOR VOR { set { vor = value; } }
		public override string ICAO { set { } }

		public override string Name { set { } }
	}

    public class FixMapItem : MapItem
    {
		Fix fix;
		bool visible;
		public Fix Fix { set { } }
		public override string ICAO { set { } }
		public override string Name { set { } }
		public override void Measure ( RenderingContext context )
		{
		}
		public Vector2 TextSize { private set; get; }
		public bool Visible { set { visible = value; } }
	}

	public class AirwayMapItem:MapItem
	{
		Airway airway;
		public Airway Airway { set { airway = value; } }
		/// <summary>
		/// Reading ICAO or Name throws if Airway was never set.
		/// </summary>
		public override string ICAO { get { return airway.AirwayID; } }
		public override string Name { get { return airway.AirwayID;  } }
	}

    public class NotamMapItem : MapItem
    {
		Notam notam;
		bool active;
		public Notam Notam { set { notam = value; } }
		/// <summary>
		/// Both names come from the notice; reading them before Notam is set throws.
		/// </summary>
		public override string ICAO { get { return notam.Code; } }
		public override string Name { get { return notam.Text; } }
		public bool Active { set { active = value; } }
	}

	public class AirspaceMapItem : MapItem
	{
		ATCAirspace airspace;
		public ATCAirspace Airspace { set { airspace = value; } }
	}

    /// <summary>
    /// Wraps another waypoint so user points can sit in map item lists.
    /// </summary>
    public class UserWaypointMapItem : MapItem
    {
		IWaypoint waypoint;
		public override string ICAO { set { } }
		public override string Name { set { } }
		public IWaypoint Waypoint { set { } }
	}

	/// <summary>
	/// Airport entry on the map; ICAO and Name read from the definition and throw if Airport is not
	/// set.
	/// </summary>
	public class AirportItem : MapItem
	{
		AirportDefinition airport;
		SituationStartLocation[] startLocations;
		float width;
		Color color;
		Airport runtimeAirport;
		ATCFrequencyInfo[] frequencies;
		string text;
		Color textColor;

		public AirportDefinition Airport { set { airport = value; } }
		public override void Measure ( RenderingContext context )
		{
		}
		public override string ICAO => airport.ICAO;
		public override string Name => airport.FullName;
		/// <summary>
		/// Static, so every airport item shares one font value.
		/// </summary>
		public static int Font;

		void UpdateBounds ()
		{
		}

		public SituationStartLocation[] StartLocations { set { startLocations = value; } }
		/// <summary>
		/// Width is in metres, not pixels.
		/// </summary>
		public float WidthInMeters { set { width = value; } }
		public Vector2 Position { set { } }
		public Rectangle IconRect { set { } }

		public Color Color { set { color = value; } }
		public Airport RuntimeAirport { set { runtimeAirport = value; } }
		public ATCFrequencyInfo[] Frequencies { set { frequencies = value; } }
		public string Text { set { text = value; } }
		public Color TextColor { set { textColor = value; } }
		
	}

}
