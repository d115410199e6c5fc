/*
 * One row of the controls setup screen for an analog flight axis, plus the bar that shows the
 * bound stick's live position. Tapping the binding text starts a binding: every connected
 * controller's axes are recorded, and each Update compares their values with that record and binds
 * the first axis found moved. Escape cancels, and the other axis rows in the same parent drop
 * their own pending binding. The sliders and check box write dead zone, sensitivity and inversion
 * straight to the axis command, and Update reads these values back from the commands manager every
 * frame. Render decides each frame whether the settings line shows, and so how tall the row is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Framework;
using Alvatec.Input;
using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using Alvatec.Inputs;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The live value of an axis: a 2 pixel white bar as long as the bound stick is far along.
    /// </summary>
    public class AxisValueControl : Grid
    {
        FlightCommandAxis axis;
        /// <summary>
        /// Setting the same command again changes nothing; the bar reads the axis afresh on every
        /// Render, so nothing else needs updating.
        /// </summary>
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
            // With no command, or no controller axis bound to it, input is null and the bar below
            // gets a width of zero.
            IControllerAxis input = axis == null ? null : axis.SimulatorCommand.AxisController;
            // The value is shifted by 32768 and divided by 65535, with the sum in 64 bits so the
            // product cannot overflow; for a 200 pixel wide control, -32768 gives 0, 0 gives 200 *
            // 32768 / 65535 = 100 and 32767 gives the full 200. The bar is 2 pixels high, starting
            // one pixel above the vertical centre.
            Rectangle bounds = new Rectangle(Bounds.X, Bounds.Center.Y - 1, input == null ? 0 : (int)(Bounds.Width * (input.Value + 32768L) / 65535L), 2);
            context.Draw(context.Texture, bounds, Color.White);
            base.Render(context);
        }
    }

    /// <summary>
    /// Per-controller record used while a binding waits: joystickAxes holds the controller's axes,
    /// and startValues and currentValues hold, at the same index, the value when the binding began
    /// and the value last read.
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

    public class GameControlsAxisSetup : Grid
    {
        TextBlock commandNameTextBlock;
        TextBlock buttonCommandTextBlock;
        Slider deadZoneSlider;
        /// <summary>
        /// The command this row was built for; its Name keys every lookup in the commands manager,
        /// and the slider and check box handlers write to this object.
        /// </summary>
        FlightCommandAxis axisCommand;
        Grid axisConfigurationGrid;
        /// <summary>
        /// True from a tap on the binding text until an axis moves or Escape, reset, delete or
        /// another row's binding ends it; while true the binding text is blank, drawn in the accent
        /// colour, and the settings line is shown.
        /// </summary>
        bool assignmentPending;
        /// <summary>
        /// One record per controller, filled by BeginBinding and emptied by EndBinding.
        /// </summary>
        List<JoystickMotionDetectionItem> motionItems = new List<JoystickMotionDetectionItem>();
        Slider sensitivitySlider;
        AxisValueControl axisValueControl;
        CheckBox invertCheckBox;
        Button resetButton;
        Button deleteButton;

        /// <summary>
        /// Builds no children and leaves the command null; the row is only set up by the
        /// constructor that takes a command.
        /// </summary>
        public GameControlsAxisSetup()
        {
        }

        /// <summary>
        /// Has the commands manager reset the axis, then ends any pending binding; EndBinding
        /// removes the keyboard handler and refreshes the text as well, and removing a handler that
        /// is not attached does nothing, so the repeated steps have no further effect.
        /// </summary>
        private void resetButton_ButtonClicked(object sender, EventArgs e)
        {
            InputService.Instance.CommandsManager.ResetAxis(axisCommand);
            assignmentPending = false;
            // Hiding the settings line lasts only until the next Render, which sets its visibility
            // again from InvalidConfiguration and assignmentPending.
            axisConfigurationGrid.IsVisible = false;
            KeyboardDevice.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            EndBinding();
            UpdateDataContext();
        }

        /// <summary>
        /// Works as reset does, but has the commands manager clear the axis binding.
        /// </summary>
        private void deleteButton_ButtonClicked(object sender, EventArgs e)
        {
            InputService.Instance.CommandsManager.ClearAxis(axisCommand);
            assignmentPending = false;
            axisConfigurationGrid.IsVisible = false;
            KeyboardDevice.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            EndBinding();
            UpdateDataContext();
        }

        /// <summary>
        /// Builds a two-column, two-row grid: the name in column 0 and the binding text in column 1
        /// of the 22 pixel first row, and the settings line across both columns of the second row.
        /// </summary>
        public GameControlsAxisSetup(FlightCommandAxis axisCommand)
        {
            this.axisCommand = axisCommand;

            // Name and binding on a 22 pixel line, the axis settings under them.
            ColumnDefinitions.Add(new ColumnDefinition(0f, 0.5f));
            ColumnDefinitions.Add(new ColumnDefinition(0f, 0.5f));
            RowDefinitions.Add(new RowDefinition(22f, 0f));
            // The second row takes the rest of the height, 66 pixels when Render makes the row 88
            // pixels tall.
            RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });

            commandNameTextBlock = new TextBlock();
            commandNameTextBlock.Text = axisCommand.SimulatorCommand.ToString();
            commandNameTextBlock.Font = UIResources.BoldFont;
            commandNameTextBlock.TextAlignment = HorizontalAlignment.Left;
            commandNameTextBlock.VerticalTextAlignment = VerticalAlignment.Center;
            commandNameTextBlock.Foreground = UIResources.TextForegroundColor;
            commandNameTextBlock.FontSize = UIResources.FontSizeSmall;
            AddChild(0, 0, commandNameTextBlock);

            buttonCommandTextBlock = new TextBlock();
            buttonCommandTextBlock.Font = UIResources.NormalFont;
            buttonCommandTextBlock.TextAlignment = HorizontalAlignment.Left;
            buttonCommandTextBlock.VerticalTextAlignment = VerticalAlignment.Center;
            buttonCommandTextBlock.Foreground = UIResources.TextForegroundColor;
            buttonCommandTextBlock.FontSize = UIResources.FontSizeSmall;
            // Tapping the binding text is the only way a binding starts.
            buttonCommandTextBlock.Tapped += buttonCommandTextBlock_Tapped;
            buttonCommandTextBlock.Margin = new Margin(0, 0);
            AddChild(1, 0, buttonCommandTextBlock);

            axisConfigurationGrid = new Grid();
            LayoutStack stack = new LayoutStack();
            stack.Orientation = StackLayoutOrientation.Horizontal;
            stack.Margin = new Margin(0, 0);

            axisValueControl = new AxisValueControl();
            stack.AddChild(axisValueControl);

            deadZoneSlider = new Slider();
            // The dead zone in percent of the travel; the sensitivity a gain up to 2.
            deadZoneSlider.SetTicks(100, 0, 100);
            deadZoneSlider.SliderPositionChanged += deadZoneSlider_SliderPositionChanged;
            stack.AddChild(deadZoneSlider);

            sensitivitySlider = new Slider();
            sensitivitySlider.SetTicks(20, 0, 2);
            // Both sliders share one handler, which tells them apart by the event's Source.
            sensitivitySlider.SliderPositionChanged += deadZoneSlider_SliderPositionChanged;
            stack.AddChild(sensitivitySlider);

            invertCheckBox = new CheckBox();
            invertCheckBox.ButtonClicked += invertCheckBox_ButtonClicked;
            stack.AddChild(invertCheckBox);

            deleteButton = new Button();
            deleteButton.ForegroundColor = UIResources.TextForegroundColor;
            deleteButton.Text = Strings.Get("5");
            deleteButton.Margin = new Margin(2, 2);
            deleteButton.ButtonClicked += deleteButton_ButtonClicked;
            stack.AddChild(deleteButton);

            resetButton = new Button();
            resetButton.ForegroundColor = UIResources.TextForegroundColor;
            resetButton.Text = Strings.Get("6");
            resetButton.Margin = new Margin(2, 2);
            resetButton.ButtonClicked += resetButton_ButtonClicked;
            stack.AddChild(resetButton);

            axisConfigurationGrid.AddChild(stack);
            AddChild(0, 1, 2, 1, axisConfigurationGrid);
        }

        private void buttonCommandTextBlock_Tapped(object sender, EventArgs e)
        {
            BeginBinding();
        }

        /// <summary>
        /// Precondition: the row's Parent must be a ContainerControl, as it is cast to one below.
        /// Only analog axes get their current value as start value; the others keep 0, so Update
        /// compares them with 0.
        /// </summary>
        private void BeginBinding()
        {
            assignmentPending = true;

            KeyboardDevice.Instance.ButtonPressed += Keyboard_ButtonPressed;

            for (int i = 0; i < Controller.Controllers.Count; i++)
            {
                JoystickMotionDetectionItem item = new JoystickMotionDetectionItem(Controller.Controllers[i]);

                item.startValues = new int[Controller.Controllers[i].Axes.Count()];
                item.currentValues = new int[Controller.Controllers[i].Axes.Count()];

                for (int j = 0; j < Controller.Controllers[i].Axes.Count(); j++)
                {
                    if (Controller.Controllers[i].Axes.ElementAt(j).IsAnalog)
                    {
                        item.startValues[j] = Controller.Controllers[i].Axes.ElementAt(j).Value;
                    }
                }

                // The axes are taken into an array once, so index j means the same axis in all
                // three arrays for the whole binding.
                item.joystickAxes = Controller.Controllers[i].Axes.ToArray();

                motionItems.Add(item);
            }

            // Only one row listens at a time; the other axis rows end their pending binding.
            foreach (var controlSetupItem in ((ContainerControl)Parent).Children.Where(c => c is GameControlsAxisSetup).ToList())
            {
                GameControlsAxisSetup activeSetup = (GameControlsAxisSetup)controlSetupItem;

                if (activeSetup != this)
                {
                    // Ends only the other rows' pending bindings; the list of children is taken
                    // with ToList before any of them changes.
                    activeSetup.EndBinding();
                }
            }
        }

        /// <summary>
        /// Only Escape is handled here, and it cancels the binding; other keys are ignored because
        /// an axis is bound by moving it. The layout is invalidated because the row can shrink back
        /// to 22 pixels once nothing is pending.
        /// </summary>
        private void Keyboard_ButtonPressed(object sender, EventArgs e)
        {
            if (KeyboardDevice.Instance.KeyPressed(Alvatec.Input.Key.Escape))
            {
                assignmentPending = false;
                UpdateDataContext();
                KeyboardDevice.Instance.ButtonPressed -= Keyboard_ButtonPressed;
                Parent.InvalidateLayout();
                EndBinding();
                return;
            }
        }

        /// <summary>
        /// Chooses the binding text: a command flagged IsFlightSimulatorCommand shows the manager's
        /// FlightSimulator text, an invalid configuration shows the manager's entry as text, and
        /// any other command binds that entry as data context. While a binding is pending the text
        /// is emptied instead.
        /// </summary>
        protected override void UpdateDataContext()
        {
            commandNameTextBlock.DataContext = DataContext;

            if (!assignmentPending)
            {
                if (axisCommand.IsFlightSimulatorCommand)
                {
                    buttonCommandTextBlock.Text = InputService.Instance.CommandsManager.FlightSimulator;
                }
                else
                {
                    if (axisCommand.InvalidConfiguration)
                    {
                        buttonCommandTextBlock.Text = InputService.Instance.CommandsManager.AxisCommands[axisCommand.Name].ToString(); 
                    }
                    else
                    {
                        buttonCommandTextBlock.DataContext = InputService.Instance.CommandsManager.AxisCommands[axisCommand.Name];
                    }
                }
            }
            else
            {
                buttonCommandTextBlock.Text = "";
            }

            base.UpdateDataContext();
        }

        /// <summary>
        /// Each frame, the command is fetched again from the manager by Name and its dead zone,
        /// sensitivity and inversion are pushed into the controls, so they show the manager's
        /// values rather than the last slider position.
        /// </summary>
        public override void Update(float p)
        {
            base.Update(p);

            FlightCommandAxis currentAxisCommand = InputService.Instance.CommandsManager.GetAxisCommand(axisCommand.Name);
            
            axisValueControl.Axis = currentAxisCommand;
            deadZoneSlider.Value = currentAxisCommand.DeadZone;
            sensitivitySlider.Value = currentAxisCommand.Sensitivity;
            invertCheckBox.Checked = currentAxisCommand.Inverse;

            if (assignmentPending)
            {
                for (int i = 0; i < motionItems.Count; i++)
                {
                    JoystickMotionDetectionItem item = motionItems[i];

                    // Check axis
                    for (int j = 0; j < item.joystickAxes.Length; j++)
                    {
                        item.currentValues[j] = item.joystickAxes[j].Value;

                        // Any difference counts, even one unit: a start of 120 and a reading of
                        // 119 bind the axis.
                        if(item.currentValues[j] != item.startValues[j]) 
                        {
                            // Binds the moved axis j; the first axis seen moving ends the scan.
                            InputService.Instance.CommandsManager.UpdateAxisBinding(axisCommand.Name, item.joystickAxes[j]);

                            assignmentPending = false;
                            UpdateDataContext();
                            EndBinding();
                            // The return is needed: EndBinding has already emptied motionItems,
                            // but the inner loop would go on over this item's remaining axes and
                            // could bind again.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dead zone is truncated to an int, so a slider at 37.8 stores 37; the sensitivity
        /// stays a float.
        /// </summary>
        private void deadZoneSlider_SliderPositionChanged(object sender, SliderPositionChangedEventArgs e)
        {
            if (e.Source == deadZoneSlider)
            {
                axisCommand.DeadZone = (int)deadZoneSlider.Value;
            }
            else if (e.Source == sensitivitySlider)
            {
                axisCommand.Sensitivity = (float)sensitivitySlider.Value;
            }
        }

        private void invertCheckBox_ButtonClicked(object sender, EventArgs e)
        {
            axisCommand.Inverse = invertCheckBox.Checked;
        }

        /// <summary>
        /// Ends a binding on this row; on a row with nothing pending it only refreshes the binding
        /// text.
        /// </summary>
        private void EndBinding()
        {
            motionItems.Clear();
            assignmentPending = false;
            KeyboardDevice.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            UpdateDataContext();
        }

        public override void Render(RenderingContext context)
        {
            // Visibility and height are set here every frame: 88 pixels while the configuration is
            // invalid or a binding is pending, 22 otherwise.
            axisConfigurationGrid.IsVisible = axisCommand.InvalidConfiguration || assignmentPending;
            Height = axisConfigurationGrid.IsVisible ? 88f : 22f;

            // A 1 pixel frame in the line colour around the row, then top-border lines over the
            // name and the binding text.
            context.Draw(UIResources.ConfigurationBorderSides, new Rectangle(Bounds.X, Bounds.Y, 1, Bounds.Height), UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderSides, new Rectangle(Bounds.Right - 1, Bounds.Y, 1, Bounds.Height), UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderTop, new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, 1), UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderBottom, new Rectangle(Bounds.X, Bounds.Bottom - 1, Bounds.Width, 1), UIResources.LineColor);

            context.Draw(UIResources.ConfigurationBorderTop, commandNameTextBlock.Bounds, UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderTop, buttonCommandTextBlock.Bounds, UIResources.LineColor);

            // The binding text gets TextForegroundColor when it equals what Strings.Get returns
            // for key 2 and TextForegroundColor2 otherwise; while a binding is pending it is drawn
            // in AccentColor2.
            if (!assignmentPending)
            {
                if (axisCommand.IsFlightSimulatorCommand)
                {
                    buttonCommandTextBlock.Foreground = InputService.Instance.CommandsManager.FlightSimulator == Strings.Get("2") ? UIResources.TextForegroundColor : UIResources.TextForegroundColor2;
                }
                else
                {
                    if (axisCommand.InvalidConfiguration)
                    {
                        buttonCommandTextBlock.Foreground = InputService.Instance.CommandsManager.AxisCommands[axisCommand.Name].ToString() == Strings.Get("2") ? UIResources.TextForegroundColor : UIResources.TextForegroundColor2;
                    }
                    else
                    {
                        buttonCommandTextBlock.Foreground = InputService.Instance.CommandsManager.AxisCommands[axisCommand.Name].ToString() == Strings.Get("2") ? UIResources.TextForegroundColor : UIResources.TextForegroundColor2; 
                    }
                }
            }
            else
            {
                buttonCommandTextBlock.Foreground = UIResources.AccentColor2;
            }

            base.Render(context);
        }
    }
}
