using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Framework;
using Alvatec.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;
using Alvatec.Io;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    public class GameControlSetupGroup : Grid
    {
        TextBlock groupNameTextBlock;

        public GameControlSetupGroup(string name)
        {
            groupNameTextBlock = new TextBlock();
            groupNameTextBlock.Text = name;
            groupNameTextBlock.Font = UIResources.BoldFont;
            groupNameTextBlock.TextAlignment = TextAlignment.Left;
            groupNameTextBlock.VerticalTextAlignment = VerticalTextAlignment.Center;
            groupNameTextBlock.ForegroundColor = UIResources.AccentColor2;
            groupNameTextBlock.FontSize = UIResources.FontSizeSmall;
            AddChild(groupNameTextBlock);
        }
    }

    /// <summary>
    /// Settings row for one command: its primary and alternate key bindings, reset and delete.
    /// </summary>
    public class GameControlsKeySetup : Grid
    {
        TextBlock commandNameTextBlock;
        TextBlock buttonCommandTextBlock;
        TextBlock altButtonCommandTextBlock;
        SimulatorCommand simulatorCommand;
        List<JoystickMotionDetectionItem> motionItems = new List<JoystickMotionDetectionItem>();
        bool assignmentPending;
        /// <summary>
        /// Decides whether the next key press goes to the alternate binding or the primary one.
        /// </summary>
        bool alternateButton;
        Button resetButton;
        Button deleteButton;

        public GameControlsKeySetup()
        {
        }

        private void deleteButton_ButtonClicked(object sender, EventArgs e)
        {
            SimulatorState.Instance.FlightConfiguration.ClearCommand(simulatorCommand);
            ValidateCommands();
            assignmentPending = false;
            Keyboard.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            EndBinding();
            UpdateDataContext();
        }

        private void resetButton_ButtonClicked(object sender, EventArgs e)
        {
            SimulatorState.Instance.FlightConfiguration.ResetCommand(simulatorCommand);
            ValidateCommands();
            assignmentPending = false;
            Keyboard.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            EndBinding();
            UpdateDataContext();
        }

        public GameControlsKeySetup(SimulatorCommand simulatorCommand)
        {
            this.simulatorCommand = simulatorCommand;

            commandNameTextBlock = new TextBlock();
            commandNameTextBlock.Text = simulatorCommand.ToString();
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

            altButtonCommandTextBlock = new TextBlock();
            altButtonCommandTextBlock.Font = UIResources.NormalFont;
            altButtonCommandTextBlock.TextAlignment = TextAlignment.Left;
            altButtonCommandTextBlock.VerticalTextAlignment = VerticalTextAlignment.Center;
            altButtonCommandTextBlock.ForegroundColor = UIResources.TextForegroundColor;
            altButtonCommandTextBlock.FontSize = UIResources.FontSizeSmall;
            altButtonCommandTextBlock.ColumnIndex = 2;
            altButtonCommandTextBlock.Tapped += altButtonCommandTextBlock_Tapped;
            altButtonCommandTextBlock.Margin = new Thickness(0f);
            AddChild(altButtonCommandTextBlock);

            Grid gridSpacer = new Grid();
            gridSpacer.Height = 28f;
            gridSpacer.ColumnIndex = 3;
            gridSpacer.ForegroundColor = UIResources.EmptyColor;
            AddChild(gridSpacer);

            resetButton = new Button();
            resetButton.ForegroundColor = UIResources.TextForegroundColor;
            resetButton.Text = Localization.Instance.GetForm("Forms/GameControls", "6");
            resetButton.Margin = new Thickness(2f);
            resetButton.ButtonClicked += resetButton_ButtonClicked;
            resetButton.ColumnIndex = 4;
            AddChild(resetButton);

            deleteButton = new Button();
            deleteButton.ForegroundColor = UIResources.TextForegroundColor;
            deleteButton.Text = Localization.Instance.GetForm("Forms/GameControls", "5");
            deleteButton.Margin = new Thickness(2f);
            deleteButton.ButtonClicked += deleteButton_ButtonClicked;
            deleteButton.ColumnIndex = 5;
            AddChild(deleteButton);

            // Fills the labels at once, falling back to the bindings of the command's
            // AlternateCommand when this one has none.
            ValidateCommands();
        }

        private void buttonCommandTextBlock_Tapped(object sender, EventArgs e)
        {
            alternateButton = false;
            BeginBinding();
        }

        private void altButtonCommandTextBlock_Tapped(object sender, EventArgs e)
        {
            alternateButton = true;
            BeginBinding();
        }

        private void BeginBinding()
        {
            assignmentPending = true;

            Keyboard.Instance.ButtonPressed += Keyboard_ButtonPressed;

            for (int i = 0; i < Controller.Controllers.Count; i++)
            {
                JoystickMotionDetectionItem item = new JoystickMotionDetectionItem(Controller.Controllers[i]);

                item.startValues = new int[Controller.Controllers[i].Axes.Length];
                item.currentValues = new int[Controller.Controllers[i].Axes.Length];

                item.joystickAxes = Controller.Controllers[i].Axes;

                motionItems.Add(item);
            }

            // Ends the pending binding only on rows whose command is still unassigned.
            foreach (var controlSetupItem in Parent.Children.Where(c => (c is GameControlsKeySetup) && (c != this)))
            {
                GameControlsKeySetup activeSetup = (GameControlsKeySetup)controlSetupItem;

                if (activeSetup != this && !SimulatorState.Instance.FlightConfiguration.IsSimulatorCommandAssigned(activeSetup.simulatorCommand))
                {
                    activeSetup.EndBinding();
                }
            }
        }

        private void Keyboard_ButtonPressed(object sender, EventArgs e)
        {
            if (Keyboard.Instance.KeyPressed(Alvatec.Input.Key.Escape))
            {
                assignmentPending = false;
                UpdateDataContext();
                Keyboard.Instance.ButtonPressed -= Keyboard_ButtonPressed;
                Parent.BeginRefresh();
                EndBinding();
                return;
            }
            else if (Keyboard.Instance.PressedKeys.Length > 0)
            {
                // A lone modifier waits for a second key; modifier plus key is stored as a chord,
                // and two modifiers are ignored.
                if (Keyboard.Instance.PressedKeys[0].IsModifierKey)
                {
                    if (Keyboard.Instance.PressedKeys.Length == 1)
                    {
                        return;
                    }

                    if (!Keyboard.Instance.PressedKeys[1].IsModifierKey)
                    {
                        if (!alternateButton)
                        {
                            SimulatorState.Instance.FlightConfiguration.UpdateConfiguration(simulatorCommand, false, Keyboard.Instance.PressedKeys[0], Keyboard.Instance.PressedKeys[1]);
                        }
                        else
                        {
                            SimulatorState.Instance.FlightConfiguration.UpdateConfiguration(simulatorCommand, true, Keyboard.Instance.PressedKeys[0], Keyboard.Instance.PressedKeys[1]);
                        }

                        // Clears the alternate flag so the next tap binds the primary slot unless
                        // the alternate label is tapped.
                        alternateButton = false;
                        ValidateCommands();
                        assignmentPending = false;
                        UpdateDataContext();
                        Keyboard.Instance.ButtonPressed -= Keyboard_ButtonPressed;
                        Parent.BeginRefresh();
                        EndBinding();
                    }
                }
                else
                {
                    if (!alternateButton)
                    {
                        // A plain key is stored with 0 as its modifier.
                        SimulatorState.Instance.FlightConfiguration.UpdateConfiguration(simulatorCommand, false, 0, Keyboard.Instance.PressedKeys[0]);
                    }
                    else
                    {
                        SimulatorState.Instance.FlightConfiguration.UpdateConfiguration(simulatorCommand, true, 0, Keyboard.Instance.PressedKeys[0]);
                    }

                    alternateButton = false;
                    ValidateCommands();
                    assignmentPending = false;
                    UpdateDataContext();
                    Keyboard.Instance.ButtonPressed -= Keyboard_ButtonPressed;
                    Parent.BeginRefresh();
                    EndBinding();
                }
            }
        }

        protected override void UpdateDataContext()
        {
            commandNameTextBlock.DataContext = DataContext;

            if (!assignmentPending)
            {
                // Shows this command's binding and otherwise the binding of its AlternateCommand;
                // with neither, the label is unchanged.
                if (SimulatorState.Instance.FlightConfiguration.IsSimulatorCommandAssigned(simulatorCommand))
                {
                    buttonCommandTextBlock.DataContext = SimulatorState.Instance.FlightConfiguration.Commands[simulatorCommand];
                }
                else
                {
                    if (simulatorCommand.AlternateCommand != null)
                    {
                        if (SimulatorState.Instance.FlightConfiguration.IsSimulatorCommandAssigned(simulatorCommand.AlternateCommand))
                        {
                            buttonCommandTextBlock.DataContext = SimulatorState.Instance.FlightConfiguration.Commands[simulatorCommand.AlternateCommand];
                        }
                    }
                }

                if (SimulatorState.Instance.FlightConfiguration.IsSimulatorAlternateCommandAssigned(simulatorCommand))
                {
                    altButtonCommandTextBlock.DataContext = SimulatorState.Instance.FlightConfiguration.AlternateCommands[simulatorCommand];
                }
                else
                {
                    if (simulatorCommand.AlternateCommand != null)
                    {
                        if (SimulatorState.Instance.FlightConfiguration.IsSimulatorAlternateCommandAssigned(simulatorCommand.AlternateCommand))
                        {
                            altButtonCommandTextBlock.DataContext = SimulatorState.Instance.FlightConfiguration.AlternateCommands[simulatorCommand.AlternateCommand];
                        }
                    }
                }
            }
            else
            {
                buttonCommandTextBlock.Text = "";
                altButtonCommandTextBlock.Text = "";
            }

            base.UpdateDataContext();
        }

        public override void Update(float p)
        {
            base.Update(p);
        }

        /// <summary>
        /// Clears a label when neither the command nor its AlternateCommand has a binding, so a
        /// removed key stops showing.
        /// </summary>
        private void ValidateCommands()
        {
            if (!SimulatorState.Instance.FlightConfiguration.IsSimulatorCommandAssigned(simulatorCommand))
            {
                if (simulatorCommand.AlternateCommand != null)
                {
                    if (SimulatorState.Instance.FlightConfiguration.IsSimulatorCommandAssigned(simulatorCommand.AlternateCommand))
                    {
                        buttonCommandTextBlock.DataContext = SimulatorState.Instance.FlightConfiguration.Commands[simulatorCommand.AlternateCommand];
                    }
                    else
                    {
                        buttonCommandTextBlock.DataContext = null;
                    }
                }
                else
                {
                    buttonCommandTextBlock.DataContext = null;
                }
            }

            if (!SimulatorState.Instance.FlightConfiguration.IsSimulatorAlternateCommandAssigned(simulatorCommand))
            {
                if (simulatorCommand.AlternateCommand != null)
                {
                    if (SimulatorState.Instance.FlightConfiguration.IsSimulatorAlternateCommandAssigned(simulatorCommand.AlternateCommand))
                    {
                        altButtonCommandTextBlock.DataContext = SimulatorState.Instance.FlightConfiguration.AlternateCommands[simulatorCommand.AlternateCommand];
                    }
                    else
                    {
                        altButtonCommandTextBlock.DataContext = null;
                    }
                }
                else
                {
                    altButtonCommandTextBlock.DataContext = null;
                }
            }
        }

        private void deadZoneSlider_SliderPositionChanged(object sender, SliderPositionChangedEventArgs e)
        {
        }

        private void EndBinding()
        {
            motionItems.Clear();
        }

        public override void Render(RenderingContext context)
        {
            context.Draw(UIResources.ConfigurationBorderSides, new Rectangle(Bounds.X, Bounds.Y, 1, Bounds.Height), UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderSides, new Rectangle(Bounds.Right - 1, Bounds.Y, 1, Bounds.Height), UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderTop, new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, 1), UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderBottom, new Rectangle(Bounds.X, Bounds.Bottom - 1, Bounds.Width, 1), UIResources.LineColor);

            context.Draw(UIResources.ConfigurationBorderTop, commandNameTextBlock.Bounds, UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderTop, buttonCommandTextBlock.Bounds, UIResources.LineColor);
            context.Draw(UIResources.ConfigurationBorderRight, buttonCommandTextBlock.Bounds, UIResources.LineColor);

            context.Draw(UIResources.ConfigurationBorderTop, altButtonCommandTextBlock.Bounds, UIResources.LineColor);

            if (!assignmentPending)
            {
                if (SimulatorState.Instance.FlightConfiguration.IsSimulatorCommandAssigned(simulatorCommand))
                {
                    buttonCommandTextBlock.ForegroundColor = UIResources.TextForegroundColor2;
                }
                else
                {
                    if (simulatorCommand.AlternateCommand != null)
                    {
                        if (SimulatorState.Instance.FlightConfiguration.IsSimulatorCommandAssigned(simulatorCommand.AlternateCommand))
                        {
                            buttonCommandTextBlock.ForegroundColor = UIResources.TextForegroundColor;
                        }
                        else
                        {
                            // Here the label's data context is blanked instead of recoloured when
                            // neither command has a binding.
                            buttonCommandTextBlock.DataContext = "";
                        }
                    }
                    else
                    {
                        buttonCommandTextBlock.ForegroundColor = UIResources.TextForegroundColor2;
                    }
                }

                if (SimulatorState.Instance.FlightConfiguration.IsSimulatorAlternateCommandAssigned(simulatorCommand))
                {
                    altButtonCommandTextBlock.ForegroundColor = UIResources.TextForegroundColor2;
                }
                else
                {
                    if (simulatorCommand.AlternateCommand != null)
                    {
                        if (SimulatorState.Instance.FlightConfiguration.IsSimulatorAlternateCommandAssigned(simulatorCommand.AlternateCommand))
                        {
                            altButtonCommandTextBlock.ForegroundColor = UIResources.TextForegroundColor;
                        }
                        else
                        {
                            altButtonCommandTextBlock.DataContext = "";
                        }
                    }
                    else
                    {
                        altButtonCommandTextBlock.ForegroundColor = UIResources.TextForegroundColor2;
                    }
                }
            }
            else
            {
                buttonCommandTextBlock.ForegroundColor = UIResources.AccentColor2;
                altButtonCommandTextBlock.ForegroundColor = UIResources.AccentColor2;
            }

            base.Render(context);
        }
    }
}
