/*
 * Keeps a north-up map of airports, VORs and fixes around a geographic centre, and draws them
 * together with terrain tiles, the flight plan and the aircraft by projecting latitude and
 * longitude to pixels through Center and Scale. The constructor fills Items from the core's
 * airport and navaid data. While TrackingMode is on, Update re-centres the map on the aircraft
 * each frame, and the touch handlers drag, pinch and tap-select. Every move or zoom goes through
 * SetTransform, which clamps the scale and raises TransformUpdated. MapSettings decides which
 * kinds of item are drawn and can be tapped.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.SceneryFeatures;

using MapItemList = Alvatec.Framework.SynchronizedCollection<Alvatec.InfiniteRunway.MapItem>;
using AirportList = Alvatec.Framework.SynchronizedCollection<Alvatec.InfiniteRunway.AirportItem>;
using FixList = Alvatec.Framework.SynchronizedCollection<Alvatec.InfiniteRunway.FixMapItem>;
using WaypointList = Alvatec.Framework.SynchronizedCollection<Alvatec.InfiniteRunway.UserWaypointMapItem>;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Switches for what the map shows. Only ShowNavaids, ShowFixes and ShowAirways carry
	/// DataMember, so only they take part in data contract serialization.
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
		public bool ShowNavaids { get { return showNavaids; } set { showNavaids = value; } }
		[DataMember]
		[PropertyName ( "Show Fixes", "Show Fixes in the Map",2 )]
		public bool ShowFixes { get { return showFixes; } set { showFixes = value; } }
		[ PropertyName ( "Show Airways", "Show Airways in the Map",2 )]
		[DataMember]
		public bool ShowAirways { get { return showAirways; } set { showAirways = value; } }
		public bool ShowTerrain { get { return showTerrain; } set { showTerrain = value; } }
		public bool HideNonILSApproaches { set { hideNonILSApproaches = value; } }

		public bool ShowAirspaces { set { showAirspaces = value; } }
		public bool ShowTerrainWarning { get { return showTerrainWarning; } set { showTerrainWarning = value; } }
		public bool HideUncontrolledAirports { set { hideUncontrolledAirports = value; } }
	}

	/// <summary>
	/// Base of everything in MapControl.Items. Location is the coordinate that the map projects to
	/// place the item and to hit-test taps, and ICAO is drawn as its label.
	/// </summary>
	public class MapItem:IWaypoint
	{
		public bool force;
		public Coordinate Location { get; set; }
		public virtual void Measure ( RenderingContext context )
		{

		}
		public RectangleD Bounds { get; set; }
		public virtual string ICAO { get; set; }
		public virtual string Name { get; set; }
	}

	/// <summary>
	/// ICAO and Name read through to the wrapped VOR, so VOR must be set before either is read.
	/// Setting ICAO writes the VOR's Ident.
	/// </summary>
	public class VORMapItem : MapItem
	{
		VOR vor;
		public VOR VOR { get { return vor; } set { vor = value; } }
		public override string ICAO { get { return vor.Ident; } set { vor.Ident = value; } }

		public override string Name { get { return vor.Name; } set { vor.Name = value; } }
	}

    public class FixMapItem : MapItem
    {
		Fix fix;
		bool visible;
		public Fix Fix { get { return fix; } set { fix = value; } }
		/// <summary>
		/// Like the VOR item, these forward to the wrapped Fix, which must be set first.
		/// </summary>
		public override string ICAO { get { return fix.Ident; } set { fix.Ident = value; } }
		public override string Name { get { return fix.Name; } set { fix.Name = value; } }
		public override void Measure ( RenderingContext context )
		{
		}
		public Vector2 TextSize { private set; get; }
		public bool Visible { set { visible = value; } }
	}

	/// <summary>
	/// Both ICAO and Name return the airway's ID, so Airway must be set before they are read.
	/// </summary>
	public class AirwayMapItem:MapItem
	{
		Airway airway;
		public Airway Airway { set { airway = value; } }
		public override string ICAO { get { return airway.AirwayID; } }
		public override string Name { get { return airway.AirwayID;  } }
	}

    /// <summary>
    /// ICAO is the notam's ICAO and Name its short message; Notam must be set before either is
    /// read.
    /// </summary>
    public class NotamMapItem : MapItem
    {
		Notam notam;
		bool active;
		public Notam Notam { set { notam = value; } }
		public override string ICAO { get { return notam.ICAO; } }
		public override string Name { get { return notam.ShortMessage; } }
		public bool Active { set { active = value; } }
	}

	public class AirspaceMapItem : MapItem
	{
		ATCAirspace airspace;
		public ATCAirspace Airspace { set { airspace = value; } }
	}

    public class UserWaypointMapItem : MapItem
    {
		IWaypoint waypoint;
		/// <summary>
		/// Reads come from the wrapped waypoint, and values assigned to ICAO or Name are discarded.
		/// </summary>
		public override string ICAO { get { return waypoint.ICAO; } set { } }
		public override string Name { get { return waypoint.Name; } set { } }
		public IWaypoint Waypoint { get { return waypoint; } set { waypoint = value; } }
	}

	/// <summary>
	/// ICAO and Name come from the AirportDefinition. MapControl.Render also draws the airport's
	/// runways from Airport.Runway.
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

		public AirportDefinition Airport { get { return airport; } set { airport = value; } }
		public override void Measure ( RenderingContext context )
		{
		}
		public override string ICAO => airport.ICAO;
		public override string Name => airport.FullName;
		public static int Font;

		void UpdateBounds ()
		{
		}

		public SituationStartLocation[] StartLocations { set { startLocations = value; } }
		public float WidthInMeters { set { width = value; } }
		public Vector2 Position { set { } }
		public Rectangle IconRect { set { } }

		public Color Color { set { color = value; } }
		public Airport RuntimeAirport { set { runtimeAirport = value; } }
		public ATCFrequencyInfo[] Frequencies { set { frequencies = value; } }
		public string Text { set { text = value; } }
		public Color TextColor { set { textColor = value; } }
		
	}

	/// <summary>
	/// The map around the aircraft: the airports with their runways, the navaids and fixes, the
	/// flight plan and the aircraft, north up. A finger drags it, two pinch it; a tap selects the
	/// item under the finger. While it tracks, the map stays centred on the aircraft.
	/// </summary>
	public class MapControl : Grid
	{
		/// <summary>
		/// 6371 km, the mean Earth radius, times π/180 gives about 111.19 km per degree of
		/// latitude, or per degree of longitude at the equator.
		/// </summary>
		const double KilometersPerDegree = 6371 * System.Math.PI / 180;

		/// <summary>
		/// Last known position of each pressed touch, by touch id. Press adds an entry, move
		/// updates it and release removes it; the count chooses between dragging and pinching.
		/// </summary>
		readonly System.Collections.Generic.Dictionary<int, Vector2> fingers = new System.Collections.Generic.Dictionary<int, Vector2>();
		MapItem selectedItem;
		/// <summary>
		/// Starts true, so the map follows the aircraft from the first Update.
		/// </summary>
		bool trackingMode = true;

		public event System.EventHandler SelectedItemChanged;
		public event System.EventHandler TransformUpdated;
		public event System.EventHandler TrackingModeChanged;

		public MapItemList Items { get; } = new MapItemList();

		/// <summary>
		/// By default airways, airspaces and the terrain warning are off.
		/// </summary>
		public MapSettings Settings { get; set; } = new MapSettings { ShowNavaids = true, ShowFixes = true, ShowTerrain = true };

		/// <summary>
		/// The place at the middle of the map: X the longitude, Y the latitude.
		/// </summary>
		public Vector2D Center { get; private set; }

		/// <summary>
		/// Pixels per kilometer.
		/// </summary>
		public float Scale { get; private set; } = 8;

		/// <summary>
		/// Where the selected item was tapped.
		/// </summary>
		public Vector2 SelectedPosition { get; private set; }

		/// <summary>
		/// The setter raises SelectedItemChanged even when the same item is assigned again.
		/// </summary>
		public MapItem SelectedItem
		{
			get { return selectedItem; }
			set
			{
				selectedItem = value;
				if (SelectedItemChanged != null) SelectedItemChanged(this, System.EventArgs.Empty);
			}
		}

		public bool TrackingMode
		{
			get { return trackingMode; }
			set
			{
				// The event is raised only on an actual change.
				if (trackingMode == value) return;
				trackingMode = value;
				if (TrackingModeChanged != null) TrackingModeChanged(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// If the core or its airport manager is missing, construction stops with Items empty and
		/// Center at its default value. Airports are added before navaids, so an airport wins a tap
		/// that ties with a navaid, because OnTap keeps the earlier item on equal distances.
		/// </summary>
		public MapControl()
		{
			ClipChildren = true;
			var core = Core.InfiniteRunwayCore.Instance;
			if (core == null || core.AirportManager == null) return;
			foreach (var airport in core.AirportManager.Airports)
				Items.Add(new AirportItem { Airport = airport.Definition, Location = new Coordinate(airport.Definition.Latitude, airport.Definition.Longitude) });
			foreach (var navaid in core.AviationDataManager.Navaids)
			{
				var location = new Coordinate(navaid.Latitude, navaid.Longitude);
				// Navaids that are neither VOR nor Fix are not added.
				if (navaid is VOR) Items.Add(new VORMapItem { VOR = (VOR)navaid, Location = location });
				else if (navaid is Fix) Items.Add(new FixMapItem { Fix = (Fix)navaid, Location = location });
			}
			// X holds the longitude and Y the latitude, matching how ToScreen reads Center.
			Center = new Vector2D(core.OriginLocation.Longitude, core.OriginLocation.Latitude);
		}

		/// <summary>
		/// Moves and scales the map; the view leaves the aircraft when moved by hand.
		/// </summary>
		public void SetTransform(Vector2D center, float scale)
		{
			Center = center;
			// The scale is held between 0.5 and 200 pixels per kilometre; for example, ZoomIn from
			// 160 asks for 320 and gets 200. This method does not change TrackingMode, so callers
			// that move the map by hand clear it themselves, as OnFingerMoved does.
			Scale = MathHelper.Clamp(scale, 0.5f, 200);
			if (TransformUpdated != null) TransformUpdated(this, System.EventArgs.Empty);
		}

		public void ZoomIn()
		{
			SetTransform(Center, Scale * 2);
		}

		public void ZoomOut()
		{
			SetTransform(Center, Scale / 2);
		}

		/// <summary>
		/// Back to the aircraft at the first scale.
		/// </summary>
		public void ResetView()
		{
			// The centre is left as it is here; the next Update moves it onto the aircraft now
			// that tracking is on.
			TrackingMode = true;
			SetTransform(Center, 8);
		}

		/// <summary>
		/// Equirectangular projection about Center: longitude degrees shrink by the cosine of the
		/// centre latitude. At a centre latitude of 60°, cos is 0.5, so one degree east is about
		/// 55.6 km, or about 445 px right at scale 8. One degree north is 111.2 km, or about 890 px
		/// up, because screen Y grows downward.
		/// </summary>
		public Vector2 ToScreen(double latitude, double longitude)
		{
			var east = (longitude - Center.X) * KilometersPerDegree * System.Math.Cos(MathHelper.ToRadians((float)Center.Y));
			var north = (latitude - Center.Y) * KilometersPerDegree;
			return new Vector2(Bounds.Center.X + (float)east * Scale, Bounds.Center.Y - (float)north * Scale);
		}

		/// <summary>
		/// Inverse of ToScreen for a pixel offset from the screen centre; it returns the coordinate
		/// that offset falls on. In OnFingerMoved, a finger moving 10 px right passes an offset of
		/// -10, which moves the centre west, so the map follows the finger.
		/// </summary>
		Vector2D ToMap(Vector2 offset)
		{
			var east = offset.X / Scale;
			var north = -offset.Y / Scale;
			return new Vector2D(Center.X + east / (KilometersPerDegree * System.Math.Cos(MathHelper.ToRadians((float)Center.Y))), Center.Y + north / KilometersPerDegree);
		}

		/// <summary>
		/// Places buttons laid over the map; a map of its own kind lays its own.
		/// </summary>
		public virtual void UpdateButtonPosition()
		{
		}

		/// <summary>
		/// Starts at 1 so that the first Render with terrain on refreshes the tiles at once. Update
		/// adds each frame's p, and Render refreshes when the total reaches 1 and then resets it to
		/// 0.
		/// </summary>
		float terrainTime = 1;

		/// <summary>
		/// In tracking mode the map is re-centred only when the aircraft's location differs from
		/// Center, so a stationary aircraft raises no TransformUpdated each frame.
		/// </summary>
		public override void Update(float p)
		{
			base.Update(p);
			var core = Core.InfiniteRunwayCore.Instance;
			terrainTime += p;
			if (trackingMode && core != null && core.Aircraft != null)
			{
				var location = core.Aircraft.State.Location;
				if (location.Latitude != Center.Y || location.Longitude != Center.X)
					SetTransform(new Vector2D(location.Longitude, location.Latitude), Scale);
			}
		}

		internal override void OnFingerPressed(TouchActionEventArgs e)
		{
			base.OnFingerPressed(e);
			fingers[e.ID] = e.Position;
		}

		/// <summary>
		/// One finger drags the map, two scale it by the change of their distance.
		/// </summary>
		internal override void OnFingerMoved(TouchActionEventArgs e)
		{
			base.OnFingerMoved(e);
			Vector2 last;
			// Moves from touches that were not pressed on this control are ignored.
			if (!fingers.TryGetValue(e.ID, out last)) return;
			e.Handled = true;
			// With one finger the drag leaves tracking mode and shifts the centre by the finger's
			// movement since its last recorded position.
			if (fingers.Count == 1)
			{
				TrackingMode = false;
				SetTransform(ToMap(last - e.Position), Scale);
			}
			else
			{
				// With two or more fingers, the first other finger is the pivot. The scale changes
				// by the ratio of the new distance to the old; for example, 100 px spreading to
				// 150 px multiplies it by 1.5. A zero old distance is skipped to avoid dividing by
				// zero, and the centre stays where it is.
				var other = System.Linq.Enumerable.First(fingers, f => f.Key != e.ID).Value;
				var before = Vector2.Distance(last, other);
				if (before > 0) SetTransform(Center, Scale * Vector2.Distance(e.Position, other) / before);
			}
			// Stored after use, so the next move is measured from here.
			fingers[e.ID] = e.Position;
		}

		internal override void OnFingerReleased(TouchActionEventArgs e)
		{
			base.OnFingerReleased(e);
			fingers.Remove(e.ID);
		}

		/// <summary>
		/// The item nearest the finger, within 30 pixels, becomes the selected one.
		/// </summary>
		internal override void OnTap(TouchActionEventArgs e)
		{
			base.OnTap(e);
			MapItem nearest = null;
			// Only items closer than 30 px count; the strict comparison means a later item at an
			// equal distance does not replace an earlier one.
			float nearestDistance = 30;
			foreach (var item in Items)
			{
				var distance = Vector2.Distance(ToScreen(item.Location.Latitude, item.Location.Longitude), e.Position);
				if (distance < nearestDistance && IsShown(item))
				{
					nearest = item;
					nearestDistance = distance;
				}
			}
			// A tap with nothing close enough leaves the current selection as it is.
			if (nearest == null) return;
			SelectedPosition = e.Position;
			SelectedItem = nearest;
		}

		bool IsShown(MapItem item)
		{
			// Airports are always shown; VORs need ShowNavaids and fixes need ShowFixes. Any other
			// item kind is neither drawn nor tappable.
			return item is AirportItem || (item is VORMapItem && Settings.ShowNavaids) || (item is FixMapItem && Settings.ShowFixes);
		}

		/// <summary>
		/// Draws in layers: background, terrain tiles, items, then the flight plan and aircraft,
		/// and finally the child controls through base.Render so that they sit on top.
		/// </summary>
		public override void Render(RenderingContext context)
		{
			context.DrawRectangle(Bounds, new Color(18, 32, 48));
			// The terrain's textures are made and filled where they are drawn, on the game's thread.
			var flight = Core.InfiniteRunwayCore.Instance;
			if (Settings.ShowTerrain && terrainTime >= 1 && flight != null && flight.Aircraft != null)
			{
				terrainTime = 0;
				// Tiles are refreshed for the aircraft's altitude MSL at most once per unit of
				// accumulated frame time.
				MapTilesManager.Update(flight.Aircraft.State.AltitudeMSL);
			}
			// Tiles can reach past the control, so their drawing is clipped to Bounds.
			context.PushScissorRectangle(Bounds, true);
			foreach (var tile in MapTilesManager.Tiles)
			{
				// The tile rectangle's Bottom is passed as the northern latitude and Top as the
				// southern, and the two projected corners give the pixel area.
				var northWest = ToScreen(tile.Bounds.Bottom, tile.Bounds.Left);
				var southEast = ToScreen(tile.Bounds.Top, tile.Bounds.Right);
				var area = new Rectangle((int)northWest.X, (int)northWest.Y, (int)(southEast.X - northWest.X), (int)(southEast.Y - northWest.Y));
				// Elevation is drawn at 60% opacity, and the collision layer over it at 50%.
				if (Settings.ShowTerrain && tile.ElevationTexture != null)
					context.Draw(tile.ElevationTexture, area, Color.White * 0.6f);
				if (Settings.ShowTerrainWarning && tile.CollisionTexture != null)
					context.Draw(tile.CollisionTexture, area, Color.White * 0.5f);
			}
			context.PopScissorRectangle();
			foreach (var item in Items)
			{
				if (!IsShown(item)) continue;
				var position = ToScreen(item.Location.Latitude, item.Location.Longitude);
				// An item whose point falls outside Bounds is skipped entirely, including its
				// runways and label.
				if (!Bounds.Contains(position)) continue;
				var airport = item as AirportItem;
				var color = airport != null ? UIResources.AccentColor : item is VORMapItem ? UIResources.TextForegroundColor2 : UIResources.LineColor;
				if (airport != null)
				{
					foreach (var runway in airport.Airport.Runway)
					{
						var angle = MathHelper.ToRadians(runway.Heading);
						var start = ToScreen(runway.Latitude, runway.Longitude);
						// Each runway runs from its position along its true heading: heading 0
						// points up and heading 90 points right. Length in metres over 1000 gives
						// kilometres times Scale, so 3000 m at scale 8 is 24 px.
						var end = start + new Vector2((float)System.Math.Sin(angle), -(float)System.Math.Cos(angle)) * runway.Length / 1000 * Scale;
						context.DrawLine(start, end, Color.White);
					}
				}
				// An 8 by 8 square centred on the item; the selected item uses AccentColor2.
				context.DrawRectangle(new Rectangle((int)position.X - 4, (int)position.Y - 4, 8, 8), item == selectedItem ? UIResources.AccentColor2 : color);
				// The label sits 8 px right of the point in an 80 by 20 box.
				context.DrawString(UIResources.NormalFont, UIResources.FontSizeSmall, item.ICAO, new Rectangle((int)position.X + 8, (int)position.Y - 10, 80, 20), HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.None, false, color);
			}

			var core = Core.InfiniteRunwayCore.Instance;
			if (core != null && core.Aircraft != null)
			{
				var state = core.Aircraft.State;
				var aircraft = ToScreen(state.Location.Latitude, state.Location.Longitude);
				var from = aircraft;
				var plan = core.FlightPlan;
				// The magenta line runs from the aircraft through each waypoint from ActiveLeg
				// onward. A negative ActiveLeg draws none, and the Math.Max keeps the start index
				// from going negative.
				for (int i = System.Math.Max(plan.ActiveLeg, 0); plan.ActiveLeg >= 0 && i < plan.Waypoints.Count; i++)
				{
					var to = ToScreen(plan.Waypoints[i].Latitude, plan.Waypoints[i].Longitude);
					context.DrawLine(from, to, Color.Magenta);
					from = to;
				}
				// A triangle with its nose 10 px ahead along the true heading and its base 8 px
				// behind, 12 px wide. side is the nose direction turned a right angle.
				var heading = MathHelper.ToRadians(state.HeadingTrue);
				var nose = new Vector2((float)System.Math.Sin(heading), -(float)System.Math.Cos(heading));
				var side = new Vector2(-nose.Y, nose.X);
				context.DrawLine(aircraft - nose * 8 - side * 6, aircraft + nose * 10, Color.Yellow);
				context.DrawLine(aircraft - nose * 8 + side * 6, aircraft + nose * 10, Color.Yellow);
				context.DrawLine(aircraft - nose * 8 - side * 6, aircraft - nose * 8 + side * 6, Color.Yellow);
			}
			// Child controls are drawn last, over the map.
			base.Render(context);
		}
	}
}
