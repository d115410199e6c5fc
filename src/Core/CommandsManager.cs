using Alvatec.Framework;
using System;

#if !__IOS__
using Microsoft.Xna.Framework;
#endif

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Manages all the current simulator commands and keybindings.
	/// </summary>
	public partial class CommandsManager
	{
		#region Events

		public event EventHandler<CommandExecutedEventArgs> CommandExecuted;

		#endregion Events

		#region SimulatorCommands

		SimulatorCommand rollLeftCommand, rollRightCommand;
		public SimulatorCommand RollLeftCommand { set { this.rollLeftCommand = value; } }
		public SimulatorCommand RollRightCommand { set { this.rollRightCommand = value; } }

		SimulatorCommand pitchUpCommand, pitchDownCommand;
		public SimulatorCommand PitchUpCommand { set { pitchUpCommand = value; } }
		public SimulatorCommand PitchDownCommand { set { pitchDownCommand = value; } }

		SimulatorCommand throttleUpCommand, throttleDownCommand;
		public SimulatorCommand ThrottleUpCommand { set { this.throttleUpCommand = value; } }
		public SimulatorCommand ThrottleDownCommand { set { this.throttleDownCommand = value; } }

		SimulatorCommand resetControlSurfacesCommand;
		public SimulatorCommand ResetControlSurfacesCommand { set { this.resetControlSurfacesCommand = value; } }

		SimulatorCommand elevatorTrimUpCommand, elevatorTrimDownCommand;
		public SimulatorCommand ElevatorTrimUpCommand { set { this.elevatorTrimUpCommand = value; } }
		public SimulatorCommand ElevatorTrimDownCommand { set { this.elevatorTrimDownCommand = value; } }

		SimulatorCommand setCockpitCameraCommand;
		public SimulatorCommand SetCockpitCameraCommand { set { this.setCockpitCameraCommand = value; } }

		SimulatorCommand setVirtualCockpitCameraCommand;
		public SimulatorCommand SetVirtualCockpitCameraCommand { set { this.setVirtualCockpitCameraCommand = value; } }

		SimulatorCommand setTowerCameraCommand;
		public SimulatorCommand SetTowerCameraCommand { set { this.setTowerCameraCommand = value; } }

		SimulatorCommand setOnboardCameraCommand;
		public SimulatorCommand SetOnboardCameraCommand { set { this.setOnboardCameraCommand = value; } }

		SimulatorCommand setFlyByCameraCommand;
		public SimulatorCommand SetFlyByCameraCommand { set { this.setFlyByCameraCommand = value; } }

		SimulatorCommand setFollowCameraCommand;
		public SimulatorCommand SetFollowCameraCommand { set { this.setFollowCameraCommand = value; } }

		SimulatorCommand nextCameraCommand;
		public SimulatorCommand NextCameraCommand { set { nextCameraCommand = value; } }

		SimulatorCommand previousCameraCommand;
		public SimulatorCommand PreviousCameraCommand { set { previousCameraCommand = value; } }

		SimulatorCommand cameraMoveLeft;
		public SimulatorCommand CameraMoveLeft { set { this.cameraMoveLeft = value; } }

		SimulatorCommand cameraMoveRight;
		public SimulatorCommand CameraMoveRight { set { this.cameraMoveRight = value; } }

		SimulatorCommand cameraMoveDown;
		public SimulatorCommand CameraMoveDown { set { this.cameraMoveDown = value; } }

		SimulatorCommand cameraMoveUp;
		public SimulatorCommand CameraMoveUp { set { this.cameraMoveUp = value; } }

		SimulatorCommand cameraMoveHorizontal;
		public SimulatorCommand CameraMoveHorizontal { set { cameraMoveHorizontal = value; } }

		SimulatorCommand cameraMoveVertical;
		public SimulatorCommand CameraMoveVertical { set { cameraMoveVertical = value; } }

		SimulatorCommand cameraZoomIn;
		public SimulatorCommand CameraZoomIn { set { this.cameraZoomIn = value; } }

		SimulatorCommand cameraZoomOut;
		public SimulatorCommand CameraZoomOut { set { this.cameraZoomOut = value; } }

		SimulatorCommand setCOMFrequenciesCommand;
		public SimulatorCommand SetCOMFrequenciesCommand { set { this.setCOMFrequenciesCommand = value; } }

		SimulatorCommand toggleATCWindowCommand;
		public SimulatorCommand ToggleATCWindowCommand { set { toggleATCWindowCommand = value; } }

		SimulatorCommand aTCEntry1Command;
		public SimulatorCommand ATCEntry1Command { set { this.aTCEntry1Command = value; } }

		SimulatorCommand aTCEntry2Command;
		public SimulatorCommand ATCEntry2Command { set { this.aTCEntry2Command = value; } }

		SimulatorCommand aTCEntry3Command;
		public SimulatorCommand ATCEntry3Command { set { this.aTCEntry3Command = value; } }

		SimulatorCommand aTCEntry4Command;
		public SimulatorCommand ATCEntry4Command { set { this.aTCEntry4Command = value; } }

		SimulatorCommand aTCEntry5Command;
		public SimulatorCommand ATCEntry5Command { set { this.aTCEntry5Command = value; } }

		SimulatorCommand aTCEntry6Command;
		public SimulatorCommand ATCEntry6Command { set { this.aTCEntry6Command = value; } }

		SimulatorCommand aTCEntry7Command;
		public SimulatorCommand ATCEntry7Command { set { this.aTCEntry7Command = value; } }

		SimulatorCommand aTCEntry8Command;
		public SimulatorCommand ATCEntry8Command { set { this.aTCEntry8Command = value; } }

		SimulatorCommand aTCEntry9Command;
		public SimulatorCommand ATCEntry9Command { set { this.aTCEntry9Command = value; } }

		SimulatorCommand aTCEntry10Command;
		public SimulatorCommand ATCEntry10Command { set { this.aTCEntry10Command = value; } }

		SimulatorCommand brakesCommand;
		public SimulatorCommand BrakesCommand { set { this.brakesCommand = value; } }

		SimulatorCommand parkingBrakesCommand;
		public SimulatorCommand ParkingBrakesCommand { set { this.parkingBrakesCommand = value; } }

		SimulatorCommand flapsDown;
		public SimulatorCommand FlapsDown { set { this.flapsDown = value; } }

		SimulatorCommand flapsUp;
		public SimulatorCommand FlapsUp { set { this.flapsUp = value; } }

		SimulatorCommand flapsFullDown;
		public SimulatorCommand FlapsFullDown { set { this.flapsFullDown = value; } }

		SimulatorCommand flapsFullUp;
		public SimulatorCommand FlapsFullUp { set { this.flapsFullUp = value; } }

		SimulatorCommand setFlapsState;
		public SimulatorCommand SetFlapsState { set { this.setFlapsState = value; } }

		SimulatorCommand spoilers;
		public SimulatorCommand Spoilers { set { this.spoilers = value; } }

		SimulatorCommand landingGear;
		public SimulatorCommand LandingGear { set { this.landingGear = value; } }

		SimulatorCommand pushbackCommand;
		public SimulatorCommand PushbackCommand { set { this.pushbackCommand = value; } }

		SimulatorCommand reverseThrust;
		public SimulatorCommand ReverseThrust { set { this.reverseThrust = value; } }

		SimulatorCommand taxiLightsCommand;
		public SimulatorCommand TaxiLightsCommand { set { this.taxiLightsCommand = value; } }

		SimulatorCommand landingLightsCommand;
		public SimulatorCommand LandingLightsCommand { set { this.landingLightsCommand = value; } }

		SimulatorCommand strobeLightsCommand;
		public SimulatorCommand StrobeLightsCommand { set { this.strobeLightsCommand = value; } }

		SimulatorCommand beaconLightsCommand;
		public SimulatorCommand BeaconLightsCommand { set { this.beaconLightsCommand = value; } }

		SimulatorCommand navLightsCommand;
		public SimulatorCommand NavLightsCommand { set { this.navLightsCommand = value; } }

		/// <summary>
		/// Adds the specified parameters to the flight plan.
		/// </summary>
		SimulatorCommand addWaypointsCommand;
		public SimulatorCommand AddWaypointsCommand { set { this.addWaypointsCommand = value; } }

		/// <summary>
		/// Removes the current flight plan.
		/// </summary>
		SimulatorCommand clearFlightPlanCommand;
		public SimulatorCommand ClearFlightPlanCommand { set { this.clearFlightPlanCommand = value; } }

		/// <summary>
		/// Sets the current active flightplan leg.
		/// </summary>
		SimulatorCommand activateFlightPlanLegCommand;
		public SimulatorCommand ActivateFlightPlanLegCommand { set { activateFlightPlanLegCommand = value; } }

		/// <summary>
		/// Toggles the AutoPilot
		/// </summary>
		SimulatorCommand autopilotToggleCommand;
		public SimulatorCommand AutopilotToggleCommand { set { this.autopilotToggleCommand = value; } }

		/// <summary>
		/// Sets the state of the AutoPilot
		/// </summary>
		SimulatorCommand autopilotSetStateCommand;
		public SimulatorCommand AutopilotSetStateCommand { set { this.autopilotSetStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Heading
		/// </summary>
		SimulatorCommand autopilotSetHeadingCommand;
		public SimulatorCommand AutopilotSetHeadingCommand { set { this.autopilotSetHeadingCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Altitude
		/// </summary>
		SimulatorCommand autopilotSetAltitudeCommand;
		public SimulatorCommand AutopilotSetAltitudeCommand { set { this.autopilotSetAltitudeCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Vertical Speed
		/// </summary>
		SimulatorCommand autopilotSetVSCommand;
		public SimulatorCommand AutopilotSetVSCommand { set { this.autopilotSetVSCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Speed
		/// </summary>
		SimulatorCommand autopilotSetSpeedCommand;
		public SimulatorCommand AutopilotSetSpeedCommand { set { this.autopilotSetSpeedCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Heading State
		/// </summary>
		SimulatorCommand autopilotSetHeadingStateCommand;
		public SimulatorCommand AutopilotSetHeadingStateCommand { set { this.autopilotSetHeadingStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Altitude State
		/// </summary>
		SimulatorCommand autopilotSetAltitudeStateCommand;
		public SimulatorCommand AutopilotSetAltitudeStateCommand { set { this.autopilotSetAltitudeStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot VS State
		/// </summary>
		SimulatorCommand autopilotSetVSStateCommand;
		public SimulatorCommand AutopilotSetVSStateCommand { set { this.autopilotSetVSStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Speed State
		/// </summary>
		SimulatorCommand autopilotSetSpeedStateCommand;
		public SimulatorCommand AutopilotSetSpeedStateCommand { set { this.autopilotSetSpeedStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Approach Mode State
		/// </summary>
		SimulatorCommand autopilotSetApproachModeStateCommand;
		public SimulatorCommand AutopilotSetApproachModeStateCommand { set { this.autopilotSetApproachModeStateCommand = value; } }

		SimulatorCommand toggleHUD;
		public SimulatorCommand ToggleHUD { set { this.toggleHUD = value; } }

		SimulatorCommand togglePause;
		public SimulatorCommand TogglePause { set { this.togglePause = value; } }

		SimulatorCommand startRecording;
		public SimulatorCommand StartRecording { set { this.startRecording = value; } }

		SimulatorCommand stopRecording;
		public SimulatorCommand StopRecording { set { this.stopRecording = value; } }


		#endregion SimulatorCommands

		#region Methods

		/// <summary>
		/// Initializes the commands manager.
		/// </summary>
		public void Initialize()
		{
			CreateSimulatorCommands();
		}

		internal void NotifyCommandExecuted(SimulatorCommand simulatorCommand)
		{
			if (CommandExecuted != null)
			{
				CommandExecuted(this, new CommandExecutedEventArgs(simulatorCommand));
			}
		}	

		#endregion Methods
	}
}
