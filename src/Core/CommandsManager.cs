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
		public SimulatorCommand RollLeftCommand { get { return this.rollLeftCommand; } set { this.rollLeftCommand = value; } }
		public SimulatorCommand RollRightCommand { get { return this.rollRightCommand; } set { this.rollRightCommand = value; } }

		SimulatorCommand pitchUpCommand, pitchDownCommand;
		public SimulatorCommand PitchUpCommand { get { return pitchUpCommand; } set { pitchUpCommand = value; } }
		public SimulatorCommand PitchDownCommand { get { return pitchDownCommand; } set { pitchDownCommand = value; } }

		SimulatorCommand throttleUpCommand, throttleDownCommand;
		public SimulatorCommand ThrottleUpCommand { get { return this.throttleUpCommand; } set { this.throttleUpCommand = value; } }
		public SimulatorCommand ThrottleDownCommand { get { return this.throttleDownCommand; } set { this.throttleDownCommand = value; } }

		SimulatorCommand resetControlSurfacesCommand;
		public SimulatorCommand ResetControlSurfacesCommand { get { return this.resetControlSurfacesCommand; } set { this.resetControlSurfacesCommand = value; } }

		SimulatorCommand elevatorTrimUpCommand, elevatorTrimDownCommand;
		public SimulatorCommand ElevatorTrimUpCommand { get { return this.elevatorTrimUpCommand; } set { this.elevatorTrimUpCommand = value; } }
		public SimulatorCommand ElevatorTrimDownCommand { get { return this.elevatorTrimDownCommand; } set { this.elevatorTrimDownCommand = value; } }

		SimulatorCommand setCockpitCameraCommand;
		public SimulatorCommand SetCockpitCameraCommand { get { return this.setCockpitCameraCommand; } set { this.setCockpitCameraCommand = value; } }

		SimulatorCommand setVirtualCockpitCameraCommand;
		public SimulatorCommand SetVirtualCockpitCameraCommand { get { return this.setVirtualCockpitCameraCommand; } set { this.setVirtualCockpitCameraCommand = value; } }

		SimulatorCommand setTowerCameraCommand;
		public SimulatorCommand SetTowerCameraCommand { get { return this.setTowerCameraCommand; } set { this.setTowerCameraCommand = value; } }

		SimulatorCommand setOnboardCameraCommand;
		public SimulatorCommand SetOnboardCameraCommand { get { return this.setOnboardCameraCommand; } set { this.setOnboardCameraCommand = value; } }

		SimulatorCommand setFlyByCameraCommand;
		public SimulatorCommand SetFlyByCameraCommand { get { return this.setFlyByCameraCommand; } set { this.setFlyByCameraCommand = value; } }

		SimulatorCommand setFollowCameraCommand;
		public SimulatorCommand SetFollowCameraCommand { get { return this.setFollowCameraCommand; } set { this.setFollowCameraCommand = value; } }

		SimulatorCommand nextCameraCommand;
		public SimulatorCommand NextCameraCommand { get { return nextCameraCommand; } set { nextCameraCommand = value; } }

		SimulatorCommand previousCameraCommand;
		public SimulatorCommand PreviousCameraCommand { get { return previousCameraCommand; } set { previousCameraCommand = value; } }

		SimulatorCommand cameraMoveLeft;
		public SimulatorCommand CameraMoveLeft { get { return this.cameraMoveLeft; } set { this.cameraMoveLeft = value; } }

		SimulatorCommand cameraMoveRight;
		public SimulatorCommand CameraMoveRight { get { return this.cameraMoveRight; } set { this.cameraMoveRight = value; } }

		SimulatorCommand cameraMoveDown;
		public SimulatorCommand CameraMoveDown { get { return this.cameraMoveDown; } set { this.cameraMoveDown = value; } }

		SimulatorCommand cameraMoveUp;
		public SimulatorCommand CameraMoveUp { get { return this.cameraMoveUp; } set { this.cameraMoveUp = value; } }

		SimulatorCommand cameraMoveHorizontal;
		public SimulatorCommand CameraMoveHorizontal { get { return cameraMoveHorizontal; } set { cameraMoveHorizontal = value; } }

		SimulatorCommand cameraMoveVertical;
		public SimulatorCommand CameraMoveVertical { get { return cameraMoveVertical; } set { cameraMoveVertical = value; } }

		SimulatorCommand cameraZoomIn;
		public SimulatorCommand CameraZoomIn { get { return this.cameraZoomIn; } set { this.cameraZoomIn = value; } }

		SimulatorCommand cameraZoomOut;
		public SimulatorCommand CameraZoomOut { get { return this.cameraZoomOut; } set { this.cameraZoomOut = value; } }

		SimulatorCommand setCOMFrequenciesCommand;
		public SimulatorCommand SetCOMFrequenciesCommand { get { return this.setCOMFrequenciesCommand; } set { this.setCOMFrequenciesCommand = value; } }

		SimulatorCommand toggleATCWindowCommand;
		public SimulatorCommand ToggleATCWindowCommand { get { return toggleATCWindowCommand; } set { toggleATCWindowCommand = value; } }

		SimulatorCommand aTCEntry1Command;
		public SimulatorCommand ATCEntry1Command { get { return this.aTCEntry1Command; } set { this.aTCEntry1Command = value; } }

		SimulatorCommand aTCEntry2Command;
		public SimulatorCommand ATCEntry2Command { get { return this.aTCEntry2Command; } set { this.aTCEntry2Command = value; } }

		SimulatorCommand aTCEntry3Command;
		public SimulatorCommand ATCEntry3Command { get { return this.aTCEntry3Command; } set { this.aTCEntry3Command = value; } }

		SimulatorCommand aTCEntry4Command;
		public SimulatorCommand ATCEntry4Command { get { return this.aTCEntry4Command; } set { this.aTCEntry4Command = value; } }

		SimulatorCommand aTCEntry5Command;
		public SimulatorCommand ATCEntry5Command { get { return this.aTCEntry5Command; } set { this.aTCEntry5Command = value; } }

		SimulatorCommand aTCEntry6Command;
		public SimulatorCommand ATCEntry6Command { get { return this.aTCEntry6Command; } set { this.aTCEntry6Command = value; } }

		SimulatorCommand aTCEntry7Command;
		public SimulatorCommand ATCEntry7Command { get { return this.aTCEntry7Command; } set { this.aTCEntry7Command = value; } }

		SimulatorCommand aTCEntry8Command;
		public SimulatorCommand ATCEntry8Command { get { return this.aTCEntry8Command; } set { this.aTCEntry8Command = value; } }

		SimulatorCommand aTCEntry9Command;
		public SimulatorCommand ATCEntry9Command { get { return this.aTCEntry9Command; } set { this.aTCEntry9Command = value; } }

		SimulatorCommand aTCEntry10Command;
		public SimulatorCommand ATCEntry10Command { get { return this.aTCEntry10Command; } set { this.aTCEntry10Command = value; } }

		SimulatorCommand brakesCommand;
		public SimulatorCommand BrakesCommand { get { return this.brakesCommand; } set { this.brakesCommand = value; } }

		SimulatorCommand parkingBrakesCommand;
		public SimulatorCommand ParkingBrakesCommand { get { return this.parkingBrakesCommand; } set { this.parkingBrakesCommand = value; } }

		SimulatorCommand flapsDown;
		public SimulatorCommand FlapsDown { get { return this.flapsDown; } set { this.flapsDown = value; } }

		SimulatorCommand flapsUp;
		public SimulatorCommand FlapsUp { get { return this.flapsUp; } set { this.flapsUp = value; } }

		SimulatorCommand flapsFullDown;
		public SimulatorCommand FlapsFullDown { get { return this.flapsFullDown; } set { this.flapsFullDown = value; } }

		SimulatorCommand flapsFullUp;
		public SimulatorCommand FlapsFullUp { get { return this.flapsFullUp; } set { this.flapsFullUp = value; } }

		SimulatorCommand setFlapsState;
		public SimulatorCommand SetFlapsState { get { return this.setFlapsState; } set { this.setFlapsState = value; } }

		SimulatorCommand spoilers;
		public SimulatorCommand Spoilers { get { return this.spoilers; } set { this.spoilers = value; } }

		SimulatorCommand landingGear;
		public SimulatorCommand LandingGear { get { return this.landingGear; } set { this.landingGear = value; } }

		SimulatorCommand pushbackCommand;
		public SimulatorCommand PushbackCommand { get { return this.pushbackCommand; } set { this.pushbackCommand = value; } }

		SimulatorCommand reverseThrust;
		public SimulatorCommand ReverseThrust { get { return this.reverseThrust; } set { this.reverseThrust = value; } }

		SimulatorCommand taxiLightsCommand;
		public SimulatorCommand TaxiLightsCommand { get { return this.taxiLightsCommand; } set { this.taxiLightsCommand = value; } }

		SimulatorCommand landingLightsCommand;
		public SimulatorCommand LandingLightsCommand { get { return this.landingLightsCommand; } set { this.landingLightsCommand = value; } }

		SimulatorCommand strobeLightsCommand;
		public SimulatorCommand StrobeLightsCommand { get { return this.strobeLightsCommand; } set { this.strobeLightsCommand = value; } }

		SimulatorCommand beaconLightsCommand;
		public SimulatorCommand BeaconLightsCommand { get { return this.beaconLightsCommand; } set { this.beaconLightsCommand = value; } }

		SimulatorCommand navLightsCommand;
		public SimulatorCommand NavLightsCommand { get { return this.navLightsCommand; } set { this.navLightsCommand = value; } }

		/// <summary>
		/// Adds the specified parameters to the flight plan.
		/// </summary>
		SimulatorCommand addWaypointsCommand;
		public SimulatorCommand AddWaypointsCommand { get { return this.addWaypointsCommand; } set { this.addWaypointsCommand = value; } }

		/// <summary>
		/// Removes the current flight plan.
		/// </summary>
		SimulatorCommand clearFlightPlanCommand;
		public SimulatorCommand ClearFlightPlanCommand { get { return this.clearFlightPlanCommand; } set { this.clearFlightPlanCommand = value; } }

		/// <summary>
		/// Sets the current active flightplan leg.
		/// </summary>
		SimulatorCommand activateFlightPlanLegCommand;
		public SimulatorCommand ActivateFlightPlanLegCommand { get { return activateFlightPlanLegCommand; } set { activateFlightPlanLegCommand = value; } }

		/// <summary>
		/// Toggles the AutoPilot
		/// </summary>
		SimulatorCommand autopilotToggleCommand;
		public SimulatorCommand AutopilotToggleCommand { get { return this.autopilotToggleCommand; } set { this.autopilotToggleCommand = value; } }

		/// <summary>
		/// Sets the state of the AutoPilot
		/// </summary>
		SimulatorCommand autopilotSetStateCommand;
		public SimulatorCommand AutopilotSetStateCommand { get { return this.autopilotSetStateCommand; } set { this.autopilotSetStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Heading
		/// </summary>
		SimulatorCommand autopilotSetHeadingCommand;
		public SimulatorCommand AutopilotSetHeadingCommand { get { return this.autopilotSetHeadingCommand; } set { this.autopilotSetHeadingCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Altitude
		/// </summary>
		SimulatorCommand autopilotSetAltitudeCommand;
		public SimulatorCommand AutopilotSetAltitudeCommand { get { return this.autopilotSetAltitudeCommand; } set { this.autopilotSetAltitudeCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Vertical Speed
		/// </summary>
		SimulatorCommand autopilotSetVSCommand;
		public SimulatorCommand AutopilotSetVSCommand { get { return this.autopilotSetVSCommand; } set { this.autopilotSetVSCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Speed
		/// </summary>
		SimulatorCommand autopilotSetSpeedCommand;
		public SimulatorCommand AutopilotSetSpeedCommand { get { return this.autopilotSetSpeedCommand; } set { this.autopilotSetSpeedCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Heading State
		/// </summary>
		SimulatorCommand autopilotSetHeadingStateCommand;
		public SimulatorCommand AutopilotSetHeadingStateCommand { get { return this.autopilotSetHeadingStateCommand; } set { this.autopilotSetHeadingStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Altitude State
		/// </summary>
		SimulatorCommand autopilotSetAltitudeStateCommand;
		public SimulatorCommand AutopilotSetAltitudeStateCommand { get { return this.autopilotSetAltitudeStateCommand; } set { this.autopilotSetAltitudeStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot VS State
		/// </summary>
		SimulatorCommand autopilotSetVSStateCommand;
		public SimulatorCommand AutopilotSetVSStateCommand { get { return this.autopilotSetVSStateCommand; } set { this.autopilotSetVSStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Speed State
		/// </summary>
		SimulatorCommand autopilotSetSpeedStateCommand;
		public SimulatorCommand AutopilotSetSpeedStateCommand { get { return this.autopilotSetSpeedStateCommand; } set { this.autopilotSetSpeedStateCommand = value; } }

		/// <summary>
		/// Sets the Autopilot Approach Mode State
		/// </summary>
		SimulatorCommand autopilotSetApproachModeStateCommand;
		public SimulatorCommand AutopilotSetApproachModeStateCommand { get { return this.autopilotSetApproachModeStateCommand; } set { this.autopilotSetApproachModeStateCommand = value; } }

		SimulatorCommand toggleHUD;
		public SimulatorCommand ToggleHUD { get { return this.toggleHUD; } set { this.toggleHUD = value; } }

		SimulatorCommand togglePause;
		public SimulatorCommand TogglePause { get { return this.togglePause; } set { this.togglePause = value; } }

		SimulatorCommand startRecording;
		public SimulatorCommand StartRecording { get { return this.startRecording; } set { this.startRecording = value; } }

		SimulatorCommand stopRecording;
		public SimulatorCommand StopRecording { get { return this.stopRecording; } set { this.stopRecording = value; } }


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
