/*
 * Serves one client connection. ProcessCommand takes a wrapped XML Commands document and
 * dispatches each Command element by name, through reflection, to a non-public method of this
 * class, or to PythonExecutor when no method matches. Replies are built as Commands or
 * SetValueInfo objects, serialized with WriteXMLNoRoot, and written synchronously to the stream
 * between the chars 0x00 and 0xff. Every command re-hooks ATCManager and flight plan events, which
 * then push ATC messages and flight plan changes without a request, and Dispose unhooks them.
 * Joystick, POV and touch commands update controllers held here and pass them to InputService or
 * AndroidInput.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Net.Sockets;

using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.Inputs;
using Alvatec.Input;
using System.Runtime.Serialization;
using Alvatec.IFAPI;
using System.Xml.Linq;
using WeatherReport = Alvatec.IFAPI.WeatherReport;

namespace Alvatec.InfiniteRunway
{
  /// <summary>
  /// Reply shape for GetValue: the path that was asked for and the value rendered as text.
  /// </summary>
  [DataContract]
  public class SetValueInfo
  {
    private string _path;
    private string _value;
    [DataMember(Name = "Path")]
    public string Path
    {
      get { return _path; }
      set { _path = value; }
    }

    [DataMember(Name = "Value")]
    public string Value
    {
      get { return _value; }
      set { _value = value; }
    }
  }

  public class TCPConnection
  {
    /// <summary>
    /// Cursor used while walking a dotted path: the property to read next and the object to read it
    /// from.
    /// </summary>
    private class PropertyPathInfo
    {
      private System.Reflection.PropertyInfo _property;

      public System.Reflection.PropertyInfo Property
      {
        get { return _property; }
        set { _property = value; }
      }

      private object _instance;
      public object Instance
      {
        get { return _instance; }
        set { _instance = value; }
      }
    }

    /// <summary>
    /// True once HookUpEvents has subscribed. Together with the two hooked instances below, it
    /// decides whether hooking must be redone.
    /// </summary>
    private bool messageEventsHookedUp;
    private NetworkStream networkStream;
    public NetworkStream NetworkStream
    {
      set { networkStream = value; }
    }

    private ReaderWriterLockSlim bufferLock;
    private StringBuilder sendBuffer;
    /// <summary>
    /// Re-evaluated on every access. Each access builds a fresh list from the log, or gives null
    /// when there is no ATCManager.
    /// </summary>
    private IEnumerable<MessageBase> lastATCMessagesList => ATCManager.Instance?.MessageManager.Log.ToList();
    /// <summary>
    /// Set by the first sent or received ATC message and never cleared, so from then on every
    /// received message pushes the whole log.
    /// </summary>
    private bool enableATCMessageListUpdated;
    /// <summary>
    /// The exact instances that were subscribed to. They are kept so UnhookEvents removes the
    /// handlers from them even after the singletons have changed.
    /// </summary>
    private ATCManager hookedUpManager;
    private FlightPlan hookedUpFlightPlan;
    /// <summary>
    /// Touch ID for emulated pointer events. SetMouseDown advances it and keeps it within 0 to 99.
    /// </summary>
    private int currentTouchID = 1;
    private bool mouseDown;
    /// <summary>
    /// One joystick instance lives for the whole connection. Axis and button commands change this
    /// instance rather than building new ones.
    /// </summary>
    private NetworkJoystickController networkJoystickController;
    private NetworkPOVController networkJoystickPOVController;
    
    public TCPConnection(NetworkStream networkStream)
    {
      messageEventsHookedUp = false;
      
      NetworkStream = networkStream;
      bufferLock = new ReaderWriterLockSlim();
      sendBuffer = new StringBuilder();

      networkJoystickController = new NetworkJoystickController();
      networkJoystickPOVController = new NetworkPOVController();

      // Puts the axes and buttons at rest through the same setters the client uses. Each axis call
      // also installs the joystick on InputService when one exists.
      SetNetworkJoystickAxisState("X", "0");
      SetNetworkJoystickAxisState("Y", "0");
      SetNetworkJoystickAxisState("Slider", "0");
      SetNetworkJoystickAxisState("RZ", "0");

      SetNetworkJoystickButtonState("0", "false");
      SetNetworkJoystickButtonState("1", "false");
      SetNetworkJoystickButtonState("2", "false");
      SetNetworkJoystickButtonState("3", "false");
      SetNetworkJoystickButtonState("4", "false");
      SetNetworkJoystickButtonState("5", "false");
      SetNetworkJoystickButtonState("6", "false");
      SetNetworkJoystickButtonState("7", "false");
      SetNetworkJoystickButtonState("8", "false");
      SetNetworkJoystickButtonState("9", "false");
      SetNetworkJoystickButtonState("10", "false");
      SetNetworkJoystickButtonState("11", "false");
      SetNetworkJoystickButtonState("12", "false");
      SetNetworkJoystickButtonState("13", "false");
    }

    /// <summary>
    /// Sends the log only once an ATC message has been sent or received through the hooked manager.
    /// </summary>
    void MessageEntriesListBox_MessageListUpdated(object sender, ATCMessageReceivedEventArgs e)
    {
      if (enableATCMessageListUpdated)
      {
        SendCurrentATCMessages();
      }
    }
    
    /// <summary>
    /// Replies with a LastATCMessages command. Its value is null without an ATCManager, and
    /// otherwise the log as XML: "&lt;ATCMessages&gt;", then each message's WriteXML, then
    /// "&lt;/ATCMessages&gt;". An empty log gives just the open and close tags.
    /// </summary>
    private void SendCurrentATCMessages()
    {
      Commands commands = new Commands();

        if (lastATCMessagesList == null)
        {
            commands.Command = new Command[]
            {
                new Command()
                {
                    Name = "LastATCMessages",
                    Value = null
                }
            };
        }
        else
        {
            commands.Command = new Command[]
            {
                new Command()
                {
                    Name = "LastATCMessages",
                    Value = lastATCMessagesList.Select(item => new ATCMessage()
                        {
                            Text = item.Text,
                            Author = item.CallSign,
                            Uid = item.UserID
                        })
                        .Aggregate(new StringBuilder("<ATCMessages>"), (builder, message) =>
                          builder.Append(message.WriteXML()), (builder) =>
                            builder.Append("</ATCMessages>").ToString())
                }
            };
        }
        WriteObject(commands);
    }
    
    private void World_MessageSent(object sender, ATCMessageReceivedEventArgs e)
    {
      enableATCMessageListUpdated = true;
    }

    private void World_MessageReceived(object sender, ATCMessageReceivedEventArgs e)
    {
      enableATCMessageListUpdated = true;
    }

    /// <summary>
    /// The flight plan's changes and the session's messages are sent as they come, to the flight
    /// and the session of the moment.
    /// </summary>
    private void HookUpEvents()
    {
      // Returns early only when events are already hooked to the current ATCManager and the
      // current flight plan. A new session or a replaced flight plan moves the handlers over.
      if (messageEventsHookedUp && hookedUpManager == ATCManager.Instance && hookedUpFlightPlan == InfiniteRunwayCore.Instance?.FlightPlan)
        return;
      UnhookEvents();
      hookedUpManager = ATCManager.Instance;
      hookedUpFlightPlan = InfiniteRunwayCore.Instance?.FlightPlan;
      if (hookedUpManager != null)
      {
        hookedUpManager.MessageSent += World_MessageSent;
        hookedUpManager.MessageReceived += World_MessageReceived;
        // Order matters: World_MessageReceived is added first, so it sets the flag before the list
        // handler checks it, and even the first received message pushes the log.
        hookedUpManager.MessageReceived += MessageEntriesListBox_MessageListUpdated;
      }
      if (hookedUpFlightPlan != null)
        hookedUpFlightPlan.FlightPlanChanged += FlightPlan_FlightPlanChanged;
      messageEventsHookedUp = true;
    }

    private void UnhookEvents()
    {
      if (hookedUpManager != null)
      {
        hookedUpManager.MessageSent -= World_MessageSent;
        hookedUpManager.MessageReceived -= World_MessageReceived;
        hookedUpManager.MessageReceived -= MessageEntriesListBox_MessageListUpdated;
      }
      if (hookedUpFlightPlan != null)
        hookedUpFlightPlan.FlightPlanChanged -= FlightPlan_FlightPlanChanged;
      // With nothing hooked, this only clears the flag.
      messageEventsHookedUp = false;
    }

    internal void ProcessCommand(string str)
    {
      // Remove wrapping. This has been sent to handle string termination.
      str = str.Remove(0, 1);
      // A string shorter than two characters throws here, because both wrap characters are
      // expected to be present.
      str = str.Remove(str.Length - 1, 1);

      // Expects a Commands root element. Each child has a Name attribute and child elements whose
      // Name attribute and text become the CallParameters.
      XDocument cmdDoc = XDocument.Parse(str);
      // Events are re-hooked on every command, so they follow the current session and flight plan.
      HookUpEvents();
      
      // Commands run one at a time, in document order, on the caller's thread.
      foreach (var item in cmdDoc.Element("Commands").Elements())
      {
        ExecuteCommand(item.Attribute("Name").Value, item.Elements().Select(e =>
          new CallParameter()
          {
            Name = e.Attribute("Name").Value,
            Value = e.Value
          }).ToArray());
      }
    }
    
    private void SendWeatherInformation(CallParameter[] callParameter)
    {
      // A missing or unparsable coordinate stays 0, since TryParse also leaves 0 on failure.
      var lat = 0.0f;
      var lon = 0.0f;
      var alt = 0.0f;

      var latParameter = callParameter.Where(x => string.Equals(x.Name, "Latitude"));
      if (latParameter.Count() > 0)
      {
        float.TryParse(latParameter.First().Value, out lat);
      }

      var lonParameter = callParameter.Where(x => string.Equals(x.Name, "Longitude"));
      if (lonParameter.Count() > 0)
      {
        float.TryParse(lonParameter.First().Value, out lon);
      }

      var altParameter = callParameter.Where(x => string.Equals(x.Name, "Altitude"));
      if (altParameter.Count() > 0)
      {
        float.TryParse(altParameter.First().Value, out alt);
      }

      WeatherState.WeatherReport weatherReports = 
        ATCManager.Instance.GetWeatherReport(lat, lon, alt);

      List<string> data = new List<string>();
      List<WeatherReport> reports = new List<WeatherReport>();

      // Numeric fields are cast to int, truncating toward zero, so a latitude of 47.9 becomes 47
      // and -122.3 becomes -122.
      reports.Add(new WeatherReport()
      {
        Altitude = (int)weatherReports.Altitude,
        WindDegrees = (int)weatherReports.WindDirection,
        Visibility = (int)weatherReports.Visibility,
        WindSpeed = (int)weatherReports.WindSpeed,
        Temperature = (int)weatherReports.Temp,
        Dewpoint = (int)weatherReports.Dewpoint,
        ReportType = weatherReports.ReportType.ToString(),
        Altimeter = (int)weatherReports.Altimeter,
        RadarStation = weatherReports.RadarStation,
        Time = weatherReports.Time,
        Latitude = (int)weatherReports.Latitude,
        Longitude = (int)weatherReports.Longitude,
        Value = weatherReports.Value.ToString()
      });

      // The report XML is gathered in a separate task. The continuation then sends a
      // WeatherReports command holding the request's CallbackID followed by the joined report XML,
      // and a request without a CallbackID throws inside the continuation, so no reply is written.
      Task.Factory.StartNew(async () => {
        foreach (var item in reports)
        {
          data.Add(item.WriteXMLNoRoot());
          await Task.Delay(50);
        }
      }).ContinueWith(_ => {
        Commands commands = new Commands();
        commands.Command = new Command[]
        {
          new Command()
          {
            Name = "WeatherReports",
            Value = string.Format("<CallbackID>{0}</CallbackID>{1}",
              callParameter.First(c => c.Name == "CallbackID").Value,
              data.Aggregate((c, n) => c + n))
          }
        };
        WriteObject(commands);
      });
    }
    
    /// <summary>
    /// An up event goes out only for a press begun by SetMouseDown, at (0, 0) and with the current
    /// touch ID.
    /// </summary>
    private void SetMouseUp(CallParameter[] callParameters)
    {
      if (mouseDown)
      {
        AndroidInput.AddMotionEvent(MotionEvent.ACTION_UP, 0.0f, 0.0f, currentTouchID);
      }

      mouseDown = false;
    }

    private void SetMouseDown(CallParameter[] callParameters)
    {
      mouseDown = true;
      // Increments, then wraps into 0 to 99, and adding 100 before the second modulo keeps the
      // result non-negative. From 99: 100 % 100 = 0, then (0 + 100) % 100 = 0. Starting from 1,
      // the first press uses 2.
      currentTouchID = (++currentTouchID % 100 + 100) % 100;
    }

    private void SetMousePosition(CallParameter[] callParameters)
    {
      double x;
      // Takes x and y by position, from parameters 0 and 1 and not by name. If either fails to
      // parse, the event is dropped.
      if (!double.TryParse(callParameters[0].Value, out x)) return;

      double y;
      if (!double.TryParse(callParameters[1].Value, out y)) return;


      // Before a press, positions are sent as down events. After SetMouseDown they become move
      // events under the new touch ID.
      if (mouseDown) AndroidInput.AddMotionEvent(MotionEvent.ACTION_MOVE, (float)x, (float)y, currentTouchID);
      else AndroidInput.AddMotionEvent(MotionEvent.ACTION_DOWN, (float)x, (float)y, currentTouchID);
    }

    /// <summary>
    /// Also runs on every FlightPlanChanged. It reads InfiniteRunwayCore.Instance.FlightPlan
    /// without a null check.
    /// </summary>
    private void SendFlightPlan()
    {
      List<APIWaypoint> waypoints = new List<APIWaypoint>();

      var _wayPoints = InfiniteRunwayCore.Instance.FlightPlan.Waypoints.ToArray();

      for (int i = 0; i < _wayPoints.Length; i++)
      {
        waypoints.Add(new APIWaypoint()
        {
          Name = _wayPoints[i].Name,
          Latitude = _wayPoints[i].Latitude,
          Longitude = _wayPoints[i].Longitude,
          Altitude = _wayPoints[i].Altitude,
          IsAirport = _wayPoints[i].Type == FlightPlanWaypoint.WaypointType.normal ? false : true
        });
      }

      Commands commands = new Commands();
      commands.Command = new Command[]
      {
        new Command()
        {
            // The waypoints are wrapped in an APIWaypoints root, and the Condition string is only
            // attached to the command here.
            Name = "FlightPlan",
            Value = waypoints
                .Aggregate(new StringBuilder("<APIWaypoints>"), (c, n) =>
                  { c.Append(n.WriteXMLNoRoot()); return c; }, 
                    (c) => c.Append("</APIWaypoints>").ToString()
                ),
            Condition = "Waypoints.Count > 0"
        }
      };
      WriteObject(commands);
    }

    private void FlightPlan_FlightPlanChanged(object sender, EventArgs e)
    {
      SendFlightPlan();
    }

    private void TuneToATCFrequency(CallParameter[] callParameter)
    {
      double frequency;
      // The tuned frequency is not used. A reply goes out only when tuning succeeds.
      if (ATCManager.Instance.TryTuneToHighestFrequency(out frequency))
      {
        SendCurrentFrequencyInfo();
      }
    }

    private void SendCurrentFrequencyInfo()
    {
      var info = ATCManager.Instance.CurrentFrequencyInfo;

      // FacilityName is null when the station's airport is not found in AviationDatabase.
      APIFrequencyInfo frequencyInfo = new APIFrequencyInfo()
        {
          Frequency = info.Value,
          StationName = info.Name,
          FacilityName = AviationDatabase.Instance.GetAirportByICAO(info.Airport)?.Name
        };

      Commands commands = new Commands();
      // Two commands go out together: the frequency info as XML, and CurrentFrequencyInfoIsAtis,
      // which is always "False", the text bool.ToString gives.
      commands.Command = new Command[]
      {
        new Command()
        {
          Name = "CurrentFrequencyInfo",
          Value = frequencyInfo.WriteXMLNoRoot()
        },
        new Command()
        {
          Name = "CurrentFrequencyInfoIsAtis",
          Value = false.ToString()
        }
      };

      WriteObject(commands);
    }

    private void ATCMessageNotification(CallParameter[] callParameter)
    {
      SendCurrentATCMessages();
    }

    private void SendStatus()
    {
      // Every lookup tolerates null, so without a core or an aircraft the status still goes out,
      // with the related fields unset and UIIsGround false.
      var core = InfiniteRunwayCore.Instance;
      var aircraftName = core?.Aircraft?.Configuration.FullName;
      APIStatus apiStatus = new APIStatus();

      // The flight's data shows knots, feet, feet a minute and degrees Celsius (FlightDataTextBlock).
      apiStatus.UIIsGround = core?.Aircraft?.State.IsOnGround ?? false;
      // Flying here only means that the core exists and has finished initializing.
      apiStatus.UIIsFlying = core != null && core.Initialized;
      apiStatus.UIAirspeedUnits = "Knots";
      apiStatus.UIVerticalSpeedUnits = "FeetPerMinute";
      apiStatus.UIAltitudeUnits = "Feet";
      apiStatus.UILengthUnits = "Feet";
      apiStatus.UIIsInMap = false;
      apiStatus.UITemperatureUnits = "Celsius";

      // 24-hour hours and minutes, for example 14:05, and null when there is no core.
      apiStatus.CurrentLocalTime = core?.Time.ToString("HH:mm");

      // A non-null name proves that core and Aircraft are non-null, so reading the engine count
      // here cannot hit a null core or aircraft.
      if (aircraftName != null)
      {
        apiStatus.AirframeName = aircraftName;
        apiStatus.AirframeNumberOfEngines =
            core.Aircraft.Systems.Engines.Length;
      }

      apiStatus.FlightName = ATCManager.Instance?.Entity?.DisplayName;
      apiStatus.FlightCallsign = ATCManager.Instance?.Entity?.CallSign;

      Commands commands = new Commands();
      commands.Command = new Command[]
      {
        new Command()
        {
            Name = "Status",
            Value = apiStatus.WriteXMLNoRoot()
        }
      };

      WriteObject(commands);
    }

    private void SendATCFacilities(CallParameter[] callParameter)
    {
      var lat = 0.0f;
      var lon = 0.0f;

      var latParameter = callParameter.Where(x => string.Equals(x.Name, "Latitude"));
      if (latParameter.Count() > 0)
      {
        float.TryParse(latParameter.First().Value, out lat);
      }

      var lonParameter = callParameter.Where(x => string.Equals(x.Name, "Longitude"));
      if (lonParameter.Count() > 0)
      {
        float.TryParse(lonParameter.First().Value, out lon);
      }
      
      // No ATCManager gives an empty array, so the reply is just an empty ArrayOfAPIATCFacility
      // element.
      KeyValuePair<Place, Frequency>[] facilityResults = 
        (ATCManager.Instance?.GetATCFacilitiesNear(lat, lon) ?? Enumerable.Empty<KeyValuePair<Place, Frequency>>())
        .ToArray();

      Commands commands = new Commands();
      commands.Command = new Command[]
      {
        new Command()
        {
          // The root element carries the data contract namespace for Alvatec.IFAPI, and each
          // facility's own XML is appended inside it.
          Name = "ATCFitems",
          Value = facilityResults.Select(
            facilityResult =>
            {
              var facility = facilityResult.Value;

              return new APIATCFacility()
              {
                FacilityType = (int)facility.Type,
                StationName = facility.Name,
                AirportName = facilityResult.Key.Name,
                Frequency = facility.Value
              };
            }).Aggregate(
              new StringBuilder("<ArrayOfAPIATCFacility xmlns=\"http://schemas.datacontract.org/2004/07/Alvatec.IFAPI\">"), 
                (c, n) => { c.Append(n.WriteXMLNoRoot()); return c; }, 
                  c => c.Append("</ArrayOfAPIATCFacility>").ToString())
        },
        new Command()
        {
          Name = "ATCFitemsCallbackID",
          Value = callParameter.First(c => c.Name == "CallbackID").Value
        }
      };

      WriteObject(commands);
    }


    private void SendTrafficInformation(CallParameter[] callParameter)
    {
      var lat = 0.0f;
      var lon = 0.0f;

      var latParameter = callParameter.Where(x => string.Equals(x.Name, "Latitude"));
      if (latParameter.Count() > 0)
      {
        float.TryParse(latParameter.First().Value, out lat);
      }

      var lonParameter = callParameter.Where(x => string.Equals(x.Name, "Longitude"));
      if (lonParameter.Count() > 0)
      {
        float.TryParse(lonParameter.First().Value, out lon);
      }

      // Asks for traffic within 50.0 of the point, with latitude and longitude packed into a
      // Vector3 and 0 as the third value. Each coordinate is narrowed from double to float.
      APITraffic[] aircraftTraffic = (ATCManager.Instance?.TrafficNear(new Vector3(lat, lon, 0.0f), 50.0f) ?? Enumerable.Empty<Coordinate>())
        .Select(item => 
        {
          return new APITraffic()
              {
                  Latitude = (float)item.Latitude,
                  Longitude = (float)item.Longitude,
                  Altitude = (float)item.Altitude
              };
        }).ToArray();

      Commands commands = new Commands();
      commands.Command = new Command[]
      {
        new Command()
        {
          Name = "Traffic",
          Value = aircraftTraffic.Aggregate(
            new StringBuilder("<ArrayOfAPITraffic xmlns=\"http://schemas.datacontract.org/2004/07/Alvatec.IFAPI\">"),
              (c, n) => { c.Append(n.WriteXMLNoRoot()); return c; },
                c => c.Append("</ArrayOfAPITraffic>").ToString())
        },
        new Command()
        {
          Name = "TrafficCallbackID",
          Value = callParameter.First(c => c.Name == "CallbackID").Value
        }
      };
      WriteObject(commands);
    }

    private void SetNetworkJoystickPOVState(CallParameter[] callParameters)
    {
      double newX = 0.0f, newY = 0.0f;
      // With fewer than two parameters the POV is centered at (0, 0). Values that fail to parse
      // throw.
      if (callParameters.Length >= 2)
      {
        newX = double.Parse(callParameters[0].Value);
        newY = double.Parse(callParameters[1].Value);
      }

      networkJoystickPOVController.SetPOVFromXY(newX, newY);

      // Makes the POV controller the active one when InputService exists.
      InputService.Instance?.SetController(networkJoystickPOVController);
    }

    private void SetNetworkJoystickAxisState(string itemName, string value)
    {
      int angle;
      // The integer is divided by short.MaxValue: "16384" gives about 0.5, and "-32767" gives -1.
      // A non-integer is ignored and leaves the controller unchanged.
      var parsed = int.TryParse(value, out angle);

      if (parsed)
      {
        switch (itemName)
        {
          case "X":
            networkJoystickController.XYZAxis.X = (double)angle / short.MaxValue;
            break;
          case "Y":
            networkJoystickController.XYZAxis.Y = (double)angle / short.MaxValue;
            break;
          case "Z":
            networkJoystickController.XYZAxis.Z = (double)angle / short.MaxValue;
            break;
          case "Slider":
            networkJoystickController.Slider.X = (double)angle / short.MaxValue;
            break;
          case "RZ":
            networkJoystickController.RXYZ.X = (double)angle / short.MaxValue;
            break;
        }

        // An unknown axis name changes nothing but still installs the controller here.
        InputService.Instance?.SetController(networkJoystickController);
      }
    }

    private void SetNetworkJoystickButtonState(string itemName, string value)
    {
      // Only the exact text "false" releases a button. Anything else, "False" and "0" included,
      // presses it.
      bool buttonPressed = (value == "false") ? false : true;

      // A press makes the network joystick active, while a release leaves the active controller as
      // it is.
      if (buttonPressed)
      {
        InputService.Instance?.SetController(networkJoystickController);
      }

      // Names "0" to "13" map to B1 to B14, and any other name is ignored.
      switch (itemName)
      {
        case "0":
          networkJoystickController.Buttons.B1 = buttonPressed;
          break;
        case "1":
          networkJoystickController.Buttons.B2 = buttonPressed;
          break;
        case "2":
          networkJoystickController.Buttons.B3 = buttonPressed;
          break;
        case "3":
          networkJoystickController.Buttons.B4 = buttonPressed;
          break;
        case "4":
          networkJoystickController.Buttons.B5 = buttonPressed;
          break;
        case "5":
          networkJoystickController.Buttons.B6 = buttonPressed;
          break;
        case "6":
          networkJoystickController.Buttons.B7 = buttonPressed;
          break;
        case "7":
          networkJoystickController.Buttons.B8 = buttonPressed;
          break;
        case "8":
          networkJoystickController.Buttons.B9 = buttonPressed;
          break;
        case "9":
          networkJoystickController.Buttons.B10 = buttonPressed;
          break;
        case "10":
          networkJoystickController.Buttons.B11 = buttonPressed;
          break;
        case "11":
          networkJoystickController.Buttons.B12 = buttonPressed;
          break;
        case "12":
          networkJoystickController.Buttons.B13 = buttonPressed;
          break;
        case "13":
          networkJoystickController.Buttons.B14 = buttonPressed;
          break;
      }
    }

    private void ExecuteCommand(string name, CallParameter[] parameters)
    {
      // The lookup covers this class's non-public instance methods by exact name, so a
      // parameterless method such as SendStatus runs directly.
      var methodInfo = GetType().GetMethod(name,
            System.Reflection.BindingFlags.Instance |
            System.Reflection.BindingFlags.NonPublic |
            System.Reflection.BindingFlags.InvokeMethod);

      if (methodInfo != null && methodInfo.GetParameters().Length == 0)
        methodInfo.Invoke(this, null);
      else if (methodInfo != null && methodInfo.GetParameters().Length == 2)
        foreach (var parameter in parameters)
          methodInfo.Invoke(this, new object[] { parameter.Name, parameter.Value });
      else if (methodInfo != null)
        methodInfo.Invoke(this, new object[] { parameters });
      else
        PythonExecutor.Instance.Run(name, parameters);
    }

    // Primitive reflection capabilities
    // No arrays or lists are supported
    // Path format is: World.VisibilityGraphLineOfSightManager.RayTraceIsometric
    protected void GetValue(string path, string value)
    {
      // A path such as A.B.C reads property A of InfiniteRunwayCore.Instance, then B of that
      // value, then C. An unknown name, or a null value along the way, throws.
      string[] paths = path.Split(new char[] { '.' });

      // We can immediately get our track by querying "World", so
      // seed our track info with the associated root property
      PropertyPathInfo pathInfo = new PropertyPathInfo();
      // value is not used. The two-string signature is what lets ExecuteCommand call this method
      // once per parameter.
      pathInfo.Instance = InfiniteRunwayCore.Instance;
      pathInfo.Property = InfiniteRunwayCore.Instance.GetType().GetProperty(paths[0]);

      for (int i = 1; i < paths.Length; i++)
      {
        object propVal = pathInfo.Property.GetValue(pathInfo.Instance, null);

        pathInfo.Instance = propVal;
        pathInfo.Property = propVal.GetType().GetProperty(paths[i]);
      }

      // Only float and double results are answered, as a SetValueInfo holding the value's
      // ToString. Other types send nothing.
      if (pathInfo.Property.PropertyType == typeof(float) ||
          pathInfo.Property.PropertyType == typeof(double))
      {
        WriteObject(new SetValueInfo() { Path = path, Value = pathInfo.Property.GetValue(pathInfo.Instance, null).ToString() });
      }
    }

    /// <summary>
    /// Walks the path the same way GetValue does, then parses value for a float or double target. A
    /// parse failure throws, and a property of any other type is left unchanged.
    /// </summary>
    protected void SetValue(string path, string value)
    {
      string[] paths = path.Split(new char[] { '.' });

      // We can immediately get our track by querying "World", so
      // seed our track info with the associated root property
      PropertyPathInfo pathInfo = new PropertyPathInfo();
      pathInfo.Instance = InfiniteRunwayCore.Instance;
      pathInfo.Property = InfiniteRunwayCore.Instance.GetType().GetProperty(paths[0]);

      for (int i = 1; i < paths.Length; i++)
      {
        object propVal = pathInfo.Property.GetValue(pathInfo.Instance, null);

        pathInfo.Instance = propVal;
        pathInfo.Property = propVal.GetType().GetProperty(paths[i]);
      }

      if (pathInfo.Property.PropertyType == typeof(float))
      {
        pathInfo.Property.SetValue(pathInfo.Instance, float.Parse(value), null);
      }
      else if (pathInfo.Property.PropertyType == typeof(double))
      {
        pathInfo.Property.SetValue(pathInfo.Instance, double.Parse(value), null);
      }

    }
    
    /// <summary>
    /// Writes synchronously and does nothing without a stream. The XML is framed by the chars 0x00
    /// and 0xff before the UTF-8 encoding.
    /// </summary>
    private void WriteObject<T>(T state)
    {
      if (networkStream != null)
      {
        var data = Encoding.UTF8.GetBytes(string.Format("{0}{1}{2}",
          (char)0x00, state.WriteXMLNoRoot(), (char)0xff));

        networkStream.Write(data, 0, data.Length);
      }
    }

    internal void Dispose()
    {
      // Removes the handlers from the instances that were hooked, then reports the change to
      // ConnectionStateManager with false.
      UnhookEvents();
      ConnectionStateManager.Instance.OnActiveClientsChanged(false);
    }
  }
}
