using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Framework;
using Alvatec.Input;
using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Placeholder for the live value of an axis; it draws only a fixed 40x2 white bar.
    /// </summary>
    public class AxisValueControl : Grid
    {
        FlightCommandAxis axis;
        public FlightCommandAxis Axis
        {
            set
            {
                if (axis != value)
                {
                    axis = value;
                }
            }
            get
            {
                return axis;
            }
        }

        public override void Render(RenderingContext context)
        {
            Rectangle bounds = new Rectangle(0, 0, 40, 2);
            context.Draw(context.Texture, bounds, Color.White);
            base.Render(context);
        }
    }

    /// <summary>
    /// Snapshot of one controller's axes, used to spot which axis moves while a binding is pending.
    /// </summary>
    public class JoystickMotionDetectionItem
    {
        IController joystick;
        public int[] startValues;
        public int[] currentValues;
        public IControllerAxis[] joystickAxes;

        public JoystickMotionDetectionItem(IController controller)
        {
            joystick = controller;
        }
    }

    /// <summary>
    /// Settings row for one flight axis: its binding, dead zone, sensitivity and invert, plus
    /// delete and reset.
    /// </summary>
    public class GameControlsAxisSetup : Grid
    {
        TextBlock commandNameTextBlock;
        TextBlock buttonCommandTextBlock;
        Slider deadZoneSlider;
        FlightCommandAxis axisCommand;
        Grid axisConfigurationGrid;
        bool assignmentPending;
        List<JoystickMotionDetectionItem> motionItems = new List<JoystickMotionDetectionItem>();
        Slider sensitivitySlider;
        AxisValueControl axisValueControl;
        CheckBox invertCheckBox;
        Button resetButton;
        Button deleteButton;

        public GameControlsAxisSetup()
        {
        }

        private void resetButton_ButtonClicked(object sender, EventArgs e)
        {
            // Reset and delete both cancel a pending binding, drop the keyboard hook and refresh
            // the shown text.
            SimulatorState.Instance.FlightConfiguration.ResetAxis(axisCommand);
            assignmentPending = false;
            axisConfigurationGrid.Visible = false;
            Keyboard.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            EndBinding();
            UpdateDataContext();
        }

        private void deleteButton_ButtonClicked(object sender, EventArgs e)
        {
            SimulatorState.Instance.FlightConfiguration.ClearAxis(axisCommand);
            assignmentPending = false;
            axisConfigurationGrid.Visible = false;
            Keyboard.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            EndBinding();
            UpdateDataContext();
        }

        public GameControlsAxisSetup(FlightCommandAxis axisCommand)
        {
            this.axisCommand = axisCommand;

            commandNameTextBlock = new TextBlock();
            commandNameTextBlock.Text = axisCommand.SimulatorCommand.Value.ToString();
            commandNameTextBlock.Font = UIResources.BoldFont;
            commandNameTextBlock.TextAlignment = TextAlignment.Left;
            commandNameTextBlock.VerticalTextAlignment = VerticalTextAlignment.Center;
            commandNameTextBlock.ForegroundColor = UIResources.TextForegroundColor;
            commandNameTextBlock.FontSize = UIResources.FontSizeSmall;
            commandNameTextBlock.ColumnIndex = 0;
            AddChild(commandNameTextBlock);

            buttonCommandTextBlock = new TextBlock();
            buttonCommandTextBlock.Font = UIResources.NormalFont;
            buttonCommandTextBlock.TextAlignment = TextAlignment.Left;
            buttonCommandTextBlock.VerticalTextAlignment = VerticalTextAlignment.Center;
            buttonCommandTextBlock.ForegroundColor = UIResources.TextForegroundColor;
            buttonCommandTextBlock.FontSize = UIResources.FontSizeSmall;
            buttonCommandTextBlock.ColumnIndex = 1;
            buttonCommandTextBlock.Tapped += buttonCommandTextBlock_Tapped;
            buttonCommandTextBlock.Margin = new Thickness(0f);
            AddChild(buttonCommandTextBlock);

            axisConfigurationGrid = new Grid();
            LayoutStack stack = new LayoutStack();
            stack.Orientation = StackLayoutOrientation.Horizontal;
            stack.Margin = new Thickness(0f);

            axisValueControl = new AxisValueControl();
            stack.AddChild(axisValueControl);

            deadZoneSlider = new Slider();
            deadZoneSlider.SliderPositionChanged += deadZoneSlider_SliderPositionChanged;
            stack.AddChild(deadZoneSlider);

            sensitivitySlider = new Slider();
            // Both sliders share one handler, which tells them apart by the event source.
            sensitivitySlider.SliderPositionChanged += deadZoneSlider_SliderPositionChanged;
            stack.AddChild(sensitivitySlider);

            invertCheckBox = new CheckBox();
            stack.AddChild(invertCheckBox);

            deleteButton = new Button();
            deleteButton.ForegroundColor = UIResources.TextForegroundColor;
            deleteButton.Text = Localization.Instance.GetForm("Forms/GameControls", "5");
            deleteButton.Margin = new Thickness(2f);
            deleteButton.ButtonClicked += deleteButton_ButtonClicked;
            stack.AddChild(deleteButton);

            resetButton = new Button();
            resetButton.ForegroundColor = UIResources.TextForegroundColor;
            resetButton.Text = Localization.Instance.GetForm("Forms/GameControls", "6");
            resetButton.Margin = new Thickness(2f);
            resetButton.ButtonClicked += resetButton_ButtonClicked;
            stack.AddChild(resetButton);

            axisConfigurationGrid.AddChild(stack);
            AddChild(axisConfigurationGrid);
        }

        private void buttonCommandTextBlock_Tapped(object sender, EventArgs e)
        {
            BeginBinding();
        }

        /// <summary>
        /// Captures each controller's analog axis values now; binding later picks the axis whose
        /// value moves away from this start.
        /// </summary>
        private void BeginBinding()
        {
            assignmentPending = true;

            Keyboard.Instance.ButtonPressed += Keyboard_ButtonPressed;

            for (int i = 0; i < Controller.Controllers.Count; i++)
            {
                JoystickMotionDetectionItem item = new JoystickMotionDetectionItem(Controller.Controllers[i]);

                item.startValues = new int[Controller.Controllers[i].Axes.Length];
                item.currentValues = new int[Controller.Controllers[i].Axes.Length];

                for (int j = 0; j < Controller.Controllers[i].Axes.Length; j++)
                {
                    // Non-analog axes keep a start value of 0, so any non-zero reading from them
                    // also counts as motion.
                    if (Controller.Controllers[i].Axes[j].IsAnalog)
                    {
                        item.startValues[j] = Controller.Controllers[i].Axes[j].Value;
                    }
                }

                item.joystickAxes = Controller.Controllers[i].Axes;

                motionItems.Add(item);
            }

            // Only one row listens at a time; the other axis rows drop their motion snapshots.
            foreach (var controlSetupItem in Parent.Children.Where(c => c is GameControlsAxisSetup).ToList())
            {
                GameControlsAxisSetup activeSetup = (GameControlsAxisSetup)controlSetupItem;

                if (activeSetup != this)
                {
                    activeSetup.EndBinding();
                }
            }
        }

        private void Keyboard_ButtonPressed(object sender, EventArgs e)
        {
            // Escape is the only key this row reacts to; it cancels the pending binding.
            if (Keyboard.Instance.KeyPressed(Alvatec.Input.Key.Escape))
            {
                assignmentPending = false;
                UpdateDataContext();
                Keyboard.Instance.ButtonPressed -= Keyboard_ButtonPressed;
                Parent.BeginRefresh();
                EndBinding();
                return;
            }
        }

        protected override void UpdateDataContext()
        {
            commandNameTextBlock.DataContext = DataContext;

            // While a binding is pending the label is blank, as a prompt to move an axis.
            if (!assignmentPending)
            {
                if (axisCommand.IsFlightSimulatorCommand)
                {
                    buttonCommandTextBlock.Text = SimulatorState.Instance.FlightConfiguration.FlightSimulator;
                }
                else
                {
                    if (axisCommand.InvalidConfiguration)
                    {
                        buttonCommandTextBlock.Text = SimulatorState.Instance.FlightConfiguration.AxisCommands[axisCommand.Name].ToString(); 
                    }
                    else
                    {
                        buttonCommandTextBlock.DataContext = SimulatorState.Instance.FlightConfiguration.AxisCommands[axisCommand.Name];
                    }
                }
            }
            else
            {
                buttonCommandTextBlock.Text = "";
            }

            base.UpdateDataContext();
        }

        public override void Update(float p)
        {
            base.Update(p);

            // Controls are refreshed each frame from the stored configuration, so changes made
            // elsewhere show straight away.
            FlightCommandAxis currentAxisCommand = SimulatorState.Instance.FlightConfiguration.GetAxisCommand(axisCommand.Name);
            
            axisValueControl.Axis = currentAxisCommand;
            deadZoneSlider.Value = currentAxisCommand.DeadZone;
            sensitivitySlider.Value = currentAxisCommand.Sensitivity;
            invertCheckBox.Checked = currentAxisCommand.Invert;

            if (assignmentPending)
            {
                for (int i = 0; i < motionItems.Count; i++)
                {
                    JoystickMotionDetectionItem item = motionItems[i];

                    // Check axis
                    for (int j = 0; j < item.joystickAxes.Length; j++)
                    {
                        item.currentValues[j] = item.joystickAxes[j].Value;

                        if(item.currentValues[j] != item.startValues[j]) 
                        {
                            // Binds axes 0 up to AnalogAxis.Value of the moved controller, not the
                            // moved axis j.
                            for (int k = 0; k < axisCommand.AnalogAxis.Value; k++)
                            {
                                SimulatorState.Instance.FlightConfiguration.UpdateAxisBinding(axisCommand.Name, item.joystickAxes[k]);
                            }

                            UpdateDataContext();
                            // EndBinding empties motionItems while the loop still runs; the outer
                            // index check ends the scan on the next step.
                            EndBinding();
                            assignmentPending = false;
                        }
                    }
                }
            }
        }

        private void deadZoneSlider_SliderPositionChanged(object sender, SliderPositionChangedEventArgs e)
        {
            if (e.Source == deadZoneSlider)
            {
                axisCommand.DeadZone = (float)deadZoneSlider.Value;
            }
            else if (e.Source == sensitivitySlider)
            {
                axisCommand.Sensitivity = (float)sensitivitySlider.Value;
            }
        }

        private void EndBinding()
        {
            motionItems.Clear();
        }

        public override void Render(RenderingContext context)
        {
            axisConfigurationGrid.Visible = axisCommand.InvalidConfiguration || assignmentPending;
            // The row grows from 22 to 88 pixels to show the settings when the axis is
            // misconfigured or being bound.
            Height = axisConfigurationGrid.Visible ? 88f : 22f;

            context.Draw(UIResources.ConfigurationBorderSides, new Rectangle(Bounds.X, Bounds.Y, 1, Bounds.Height), UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderSides, new Rectangle(Bounds.Right - 1, Bounds.Y, 1, Bounds.Height), UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderTop, new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, 1), UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderBottom, new Rectangle(Bounds.X, Bounds.Bottom - 1, Bounds.Width, 1), UIResources.LineColor);

            context.Draw(UIResources.ConfigurationBorderTop, commandNameTextBlock.Bounds, UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderTop, buttonCommandTextBlock.Bounds, UIResources.LineColor);

            if (!assignmentPending)
            {
                if (axisCommand.IsFlightSimulatorCommand)
                {
                    buttonCommandTextBlock.ForegroundColor = SimulatorState.Instance.FlightConfiguration.FlightSimulator == Localization.Instance.GetForm("Forms/GameControls", "2") ? UIResources.TextForegroundColor : UIResources.TextForegroundColor2;
                }
                else
                {
                    if (axisCommand.InvalidConfiguration)
                    {
                        buttonCommandTextBlock.ForegroundColor = SimulatorState.Instance.FlightConfiguration.AxisCommands[axisCommand.Name].ToString() == Localization.Instance.GetForm("Forms/GameControls", "2") ? UIResources.TextForegroundColor : UIResources.TextForegroundColor2;
                    }
                    else
                    {
                        buttonCommandTextBlock.ForegroundColor = SimulatorState.Instance.FlightConfiguration.AxisCommands[axisCommand.Name].ToString() == Localization.Instance.GetForm("Forms/GameControls", "2") ? UIResources.TextForegroundColor : UIResources.TextForegroundColor2; 
                    }
                }
            }
            else
            {
                buttonCommandTextBlock.ForegroundColor = UIResources.AccentColor2;
            }

            base.Render(context);
        }
    }
}
