/*
 * Setup rows for keyboard commands, each with a primary and an alternate key binding, and the
 * group headings placed between them. Tapping either binding text records which slot is wanted and
 * starts a binding; from then on the keyboard handler waits for a key, or a modifier and a key,
 * writes it to the commands manager for that slot and ends the binding, while Escape cancels. Only
 * one row waits at a time, because starting a binding ends it on the sibling key rows. When a
 * command has no binding of its own in a slot, the row shows the binding of the command's
 * AlternateCommand instead, in another colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Framework;
using Alvatec.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using Alvatec.Inputs;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A heading for a group of rows: the group's name in bold, in AccentColor2.
    /// </summary>
    public class GameControlSetupGroup : Grid
    {
        TextBlock groupNameTextBlock;

        public GameControlSetupGroup(string name)
        {
            groupNameTextBlock = new TextBlock();
            groupNameTextBlock.Text = name;
            groupNameTextBlock.Font = UIResources.BoldFont;
            groupNameTextBlock.TextAlignment = HorizontalAlignment.Left;
            groupNameTextBlock.VerticalTextAlignment = VerticalAlignment.Center;
            groupNameTextBlock.Foreground = UIResources.AccentColor2;
            groupNameTextBlock.FontSize = UIResources.FontSizeSmall;
            AddChild(groupNameTextBlock);
        }
    }

    public class GameControlsKeySetup : Grid
    {
        TextBlock commandNameTextBlock;
        TextBlock buttonCommandTextBlock;
        TextBlock altButtonCommandTextBlock;
        /// <summary>
        /// The command this row edits; it keys every lookup and update in the commands manager.
        /// </summary>
        SimulatorCommand simulatorCommand;
        List<JoystickMotionDetectionItem> motionItems = new List<JoystickMotionDetectionItem>();
        bool assignmentPending;
        /// <summary>
        /// Which slot the next key goes to: false for the primary binding, true for the alternate.
        /// Both tap handlers set it before BeginBinding, and a completed binding sets it back to
        /// false.
        /// </summary>
        bool alternateButton;
        Button resetButton;
        Button deleteButton;

        /// <summary>
        /// Builds no children and leaves the command null; only the other constructor sets the row
        /// up.
        /// </summary>
        public GameControlsKeySetup()
        {
        }

        /// <summary>
        /// Has the manager clear the command, then ValidateCommands empties the texts whose binding
        /// is now gone or points them at the AlternateCommand's binding, before any pending binding
        /// is ended.
        /// </summary>
        private void deleteButton_ButtonClicked(object sender, EventArgs e)
        {
            InputService.Instance.CommandsManager.ClearCommand(simulatorCommand);
            ValidateCommands();
            assignmentPending = false;
            KeyboardDevice.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            EndBinding();
            UpdateDataContext();
        }

        /// <summary>
        /// Works as delete does, but has the manager reset the command.
        /// </summary>
        private void resetButton_ButtonClicked(object sender, EventArgs e)
        {
            InputService.Instance.CommandsManager.ResetCommand(simulatorCommand);
            ValidateCommands();
            assignmentPending = false;
            KeyboardDevice.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            EndBinding();
            UpdateDataContext();
        }

        public GameControlsKeySetup(SimulatorCommand simulatorCommand)
        {
            this.simulatorCommand = simulatorCommand;

            // Name, primary key, alternate key, a spacer, reset and delete.
            foreach (float share in new[] { 0.3f, 0.2f, 0.2f, 0.04f, 0.13f, 0.13f })
                ColumnDefinitions.Add(new ColumnDefinition(0f, share));
            RowDefinitions.Add(new RowDefinition(0f, 1f));

            commandNameTextBlock = new TextBlock();
            commandNameTextBlock.Text = simulatorCommand.ToString();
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
            buttonCommandTextBlock.Tapped += buttonCommandTextBlock_Tapped;
            buttonCommandTextBlock.Margin = new Margin(0, 0);
            AddChild(1, 0, buttonCommandTextBlock);

            altButtonCommandTextBlock = new TextBlock();
            altButtonCommandTextBlock.Font = UIResources.NormalFont;
            altButtonCommandTextBlock.TextAlignment = HorizontalAlignment.Left;
            altButtonCommandTextBlock.VerticalTextAlignment = VerticalAlignment.Center;
            altButtonCommandTextBlock.Foreground = UIResources.TextForegroundColor;
            altButtonCommandTextBlock.FontSize = UIResources.FontSizeSmall;
            altButtonCommandTextBlock.Tapped += altButtonCommandTextBlock_Tapped;
            altButtonCommandTextBlock.Margin = new Margin(0, 0);
            AddChild(2, 0, altButtonCommandTextBlock);

            Grid gridSpacer = new Grid();
            gridSpacer.Height = 28f;
            gridSpacer.Background = UIResources.EmptyColor;
            AddChild(3, 0, gridSpacer);

            resetButton = new Button();
            resetButton.ForegroundColor = UIResources.TextForegroundColor;
            resetButton.Text = Strings.Get("6");
            resetButton.Margin = new Margin(2, 2);
            resetButton.ButtonClicked += resetButton_ButtonClicked;
            AddChild(4, 0, resetButton);

            deleteButton = new Button();
            deleteButton.ForegroundColor = UIResources.TextForegroundColor;
            deleteButton.Text = Strings.Get("5");
            deleteButton.Margin = new Margin(2, 2);
            deleteButton.ButtonClicked += deleteButton_ButtonClicked;
            AddChild(5, 0, deleteButton);

            // Runs last because it writes to the binding text blocks created above: a slot with no
            // binding of its own shows the AlternateCommand's binding or nothing.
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

        /// <summary>
        /// Unlike the axis row, no start values are read; the records only hold each controller's
        /// axes. Precondition: Parent must be a ContainerControl, as it is cast to one below.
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

                item.joystickAxes = Controller.Controllers[i].Axes.ToArray();

                motionItems.Add(item);
            }

            // Only one row waits for a key at a time; the others end their pending binding.
            foreach (var controlSetupItem in ((ContainerControl)Parent).Children.Where(c => (c is GameControlsKeySetup) && (c != this)))
            {
                GameControlsKeySetup activeSetup = (GameControlsKeySetup)controlSetupItem;

                if (activeSetup != this)
                {
                    // Ending another row's binding also removes its keyboard handler, so only this
                    // row reacts to the next key.
                    activeSetup.EndBinding();
                }
            }
        }

        /// <summary>
        /// Runs on each key press while a binding waits. Escape cancels; otherwise the first
        /// pressed key decides: a non-modifier binds at once with no modifier, and a modifier waits
        /// for a second key.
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
            else if (KeyboardDevice.Instance.PressedKeys.Length > 0)
            {
                // A combination is recognised only when the modifier is at index 0 of the pressed
                // keys; with a non-modifier there, that key binds alone.
                if (KeyboardDevice.Instance.PressedKeys[0].IsModifierKey)
                {
                    if (KeyboardDevice.Instance.PressedKeys.Length == 1)
                    {
                        // Only a modifier is held, so the binding keeps waiting for the next
                        // press.
                        return;
                    }

                    // Two modifiers bind nothing and the binding keeps waiting; a modifier
                    // followed by a key binds both, so Ctrl then B gives
                    // UpdateConfiguration(command, slot, Ctrl, B).
                    if (!KeyboardDevice.Instance.PressedKeys[1].IsModifierKey)
                    {
                        if (!alternateButton)
                        {
                            // The second argument picks the slot and equals alternateButton in
                            // both branches.
                            InputService.Instance.CommandsManager.UpdateConfiguration(simulatorCommand, false, KeyboardDevice.Instance.PressedKeys[0], KeyboardDevice.Instance.PressedKeys[1]);
                        }
                        else
                        {
                            InputService.Instance.CommandsManager.UpdateConfiguration(simulatorCommand, true, KeyboardDevice.Instance.PressedKeys[0], KeyboardDevice.Instance.PressedKeys[1]);
                        }

                        // After the binding is written, the slot flag is reset and the texts
                        // revalidated. Pending is cleared so UpdateDataContext shows the new
                        // binding, and the layout is invalidated before the binding ends.
                        alternateButton = false;
                        ValidateCommands();
                        assignmentPending = false;
                        UpdateDataContext();
                        KeyboardDevice.Instance.ButtonPressed -= Keyboard_ButtonPressed;
                        Parent.InvalidateLayout();
                        EndBinding();
                    }
                }
                else
                {
                    if (!alternateButton)
                    {
                        // With no modifier, 0 is passed in its place: pressing F alone stores
                        // (command, slot, 0, F).
                        InputService.Instance.CommandsManager.UpdateConfiguration(simulatorCommand, false, 0, KeyboardDevice.Instance.PressedKeys[0]);
                    }
                    else
                    {
                        InputService.Instance.CommandsManager.UpdateConfiguration(simulatorCommand, true, 0, KeyboardDevice.Instance.PressedKeys[0]);
                    }

                    alternateButton = false;
                    ValidateCommands();
                    assignmentPending = false;
                    UpdateDataContext();
                    KeyboardDevice.Instance.ButtonPressed -= Keyboard_ButtonPressed;
                    Parent.InvalidateLayout();
                    EndBinding();
                }
            }
        }

        /// <summary>
        /// Fills each slot's data context from the command's own binding, else from its
        /// AlternateCommand's binding; with neither, the previous data context stays, and only
        /// ValidateCommands sets it to null. While a binding is pending both texts are emptied.
        /// </summary>
        protected override void UpdateDataContext()
        {
            commandNameTextBlock.DataContext = DataContext;

            if (!assignmentPending)
            {
                if (InputService.Instance.CommandsManager.IsSimulatorCommandAssigned(simulatorCommand))
                {
                    buttonCommandTextBlock.DataContext = InputService.Instance.CommandsManager.Commands[simulatorCommand];
                }
                else
                {
                    if (simulatorCommand.AlternateCommand != null)
                    {
                        if (InputService.Instance.CommandsManager.IsSimulatorCommandAssigned(simulatorCommand.AlternateCommand))
                        {
                            buttonCommandTextBlock.DataContext = InputService.Instance.CommandsManager.Commands[simulatorCommand.AlternateCommand];
                        }
                    }
                }

                // The alternate slot follows the same rule, using the manager's alternate
                // bindings.
                if (InputService.Instance.CommandsManager.IsSimulatorAlternateCommandAssigned(simulatorCommand))
                {
                    altButtonCommandTextBlock.DataContext = InputService.Instance.CommandsManager.AlternateCommands[simulatorCommand];
                }
                else
                {
                    if (simulatorCommand.AlternateCommand != null)
                    {
                        if (InputService.Instance.CommandsManager.IsSimulatorAlternateCommandAssigned(simulatorCommand.AlternateCommand))
                        {
                            altButtonCommandTextBlock.DataContext = InputService.Instance.CommandsManager.AlternateCommands[simulatorCommand.AlternateCommand];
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
        /// Acts only on slots the command itself leaves unassigned: such a slot shows the
        /// AlternateCommand's binding when that command has one, and null otherwise. Slots with
        /// their own binding are left to UpdateDataContext.
        /// </summary>
        private void ValidateCommands()
        {
            if (!InputService.Instance.CommandsManager.IsSimulatorCommandAssigned(simulatorCommand))
            {
                if (simulatorCommand.AlternateCommand != null)
                {
                    if (InputService.Instance.CommandsManager.IsSimulatorCommandAssigned(simulatorCommand.AlternateCommand))
                    {
                        buttonCommandTextBlock.DataContext = InputService.Instance.CommandsManager.Commands[simulatorCommand.AlternateCommand];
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

            if (!InputService.Instance.CommandsManager.IsSimulatorAlternateCommandAssigned(simulatorCommand))
            {
                if (simulatorCommand.AlternateCommand != null)
                {
                    if (InputService.Instance.CommandsManager.IsSimulatorAlternateCommandAssigned(simulatorCommand.AlternateCommand))
                    {
                        altButtonCommandTextBlock.DataContext = InputService.Instance.CommandsManager.AlternateCommands[simulatorCommand.AlternateCommand];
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

        /// <summary>
        /// Ends a binding on this row; on a row with nothing pending it only refreshes the texts.
        /// </summary>
        private void EndBinding()
        {
            motionItems.Clear();
            assignmentPending = false;
            KeyboardDevice.Instance.ButtonPressed -= Keyboard_ButtonPressed;
            UpdateDataContext();
        }

        /// <summary>
        /// Draws the 1 pixel frame and the border lines over the name and both binding texts, then
        /// colours the slots each frame.
        /// </summary>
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

            // A binding of the command's own is drawn in TextForegroundColor2, and one shown from
            // the AlternateCommand in TextForegroundColor; a command with no AlternateCommand also
            // uses TextForegroundColor2. While a binding is pending both slots use AccentColor2.
            if (!assignmentPending)
            {
                if (InputService.Instance.CommandsManager.IsSimulatorCommandAssigned(simulatorCommand))
                {
                    buttonCommandTextBlock.Foreground = UIResources.TextForegroundColor2;
                }
                else
                {
                    if (simulatorCommand.AlternateCommand != null)
                    {
                        if (InputService.Instance.CommandsManager.IsSimulatorCommandAssigned(simulatorCommand.AlternateCommand))
                        {
                            buttonCommandTextBlock.Foreground = UIResources.TextForegroundColor;
                        }
                        else
                        {
                            // With neither an own nor a fallback binding, the slot's data context
                            // is set to an empty string each frame and its colour is left as it
                            // was.
                            buttonCommandTextBlock.DataContext = "";
                        }
                    }
                    else
                    {
                        buttonCommandTextBlock.Foreground = UIResources.TextForegroundColor2;
                    }
                }

                // The alternate slot follows the same colour rule.
                if (InputService.Instance.CommandsManager.IsSimulatorAlternateCommandAssigned(simulatorCommand))
                {
                    altButtonCommandTextBlock.Foreground = UIResources.TextForegroundColor2;
                }
                else
                {
                    if (simulatorCommand.AlternateCommand != null)
                    {
                        if (InputService.Instance.CommandsManager.IsSimulatorAlternateCommandAssigned(simulatorCommand.AlternateCommand))
                        {
                            altButtonCommandTextBlock.Foreground = UIResources.TextForegroundColor;
                        }
                        else
                        {
                            altButtonCommandTextBlock.DataContext = "";
                        }
                    }
                    else
                    {
                        altButtonCommandTextBlock.Foreground = UIResources.TextForegroundColor2;
                    }
                }
            }
            else
            {
                buttonCommandTextBlock.Foreground = UIResources.AccentColor2;
                altButtonCommandTextBlock.Foreground = UIResources.AccentColor2;
            }

            base.Render(context);
        }
    }
}
