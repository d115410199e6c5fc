using System;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The controls setup: a scrolling list of the commands by group, each row with its keys,
    /// then the flight axes with their stick, dead zone, sensitivity and invert. The commands stay
    /// off while it is shown, so the keys pressed to bind them do nothing else; the input is read
    /// each frame so that the rows see keys and sticks move; the bindings are saved on leaving.
    /// </summary>
    public class GameControlsSetupPage : PageBase
    {
        ScrollViewer controlsList;
        Button backButton;

        public GameControlsSetupPage()
        {
            InputService input = InputService.Initialize(InfiniteRunwayGame.Instance == null ? IntPtr.Zero : InfiniteRunwayGame.Instance.Window.Handle);

            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
            mainGrid.RowDefinitions.Add(new RowDefinition(70f, 0f));
            mainGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            mainGrid.RowDefinitions.Add(new RowDefinition(80f, 0f));
            mainGrid.AddChild(0, 0, new TextBlock { Text = Strings.Controls, FontSize = 32, VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(20, 0) });

            controlsList = new ScrollViewer { Margin = new Margin(20, 0) };
            foreach (var group in input.Commands.Where(c => (c.SupportedBindings & SupportedBindings.Key) != 0).GroupBy(c => c.Group))
            {
                controlsList.AddChild(new GameControlSetupGroup(group.Key) { Height = 40 });
                foreach (SimulatorCommand command in group)
                    controlsList.AddChild(new GameControlsKeySetup(command) { Height = 30, DataContext = command });
            }
            controlsList.AddChild(new GameControlSetupGroup(Strings.Axes) { Height = 40 });
            foreach (FlightCommandAxis axis in input.FlightCommands.Axes)
                controlsList.AddChild(new GameControlsAxisSetup(axis) { Height = 22, DataContext = axis.SimulatorCommand });
            mainGrid.AddChild(0, 1, controlsList);

            backButton = new Button(Strings.Back, false) { Width = 200, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Margin(20, 14) };
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            mainGrid.AddChild(0, 2, backButton);
        }

        public override void OnNavigatedTo()
        {
            InputService.Instance.DisableCommands = true;
        }

        public override void Update(float dt)
        {
            InputService.Instance.Update(dt);
            InputService.Instance.UpdateCompleted();
            base.Update(dt);
        }

        public override void OnNavigatedFrom(PageBase nextPage)
        {
            InputService.Instance.DisableCommands = false;
            InputService.Instance.SaveSettings();
        }
    }
}
