/*
 * A page of four check boxes that pick the edited situation's time of day, one at most at a time.
 * The situation comes from Langulus.GetSituationForEdit when the page is built. Each box's Clicked
 * runs UpdateButtons, which writes the time index into the situation and stores it serialized in
 * LocalSettings. OnNavigatedTo ticks the box that matches the stored TimeId.
 */
using Alvatec.InfiniteRunway.Cloud;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway
{
	public class TimePage : PageBase
	{
		/// <summary>
		/// The order of this list, not the grid layout, gives each box's TimeId.
		/// </summary>
		protected List<Button> buttons;
		Situation situation;
		public Situation Situation { set
			{
				situation = value;
			} }

		public TimePage ()
		{
			situation = Langulus.GetSituationForEdit();
			InitializeUI ();
		}

		private void InitializeUI()
		{
			var titleText = new TextBlock { FontSize = 32, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
			titleText.Text = Localize ("Time");
			// Build Active Buttons

			buttons = new List<Button> ();
			// Name is the box's name; Text is the localized label shown, so names stay
			// stable across languages.
			CheckBox sunriseButton = new CheckBox { Name = "Sunrise", Text = Localize ("Sunrise")};
			CheckBox noonButton = new CheckBox { Name = "Noon", Text = Localize ("Noon") };
			CheckBox sunsetButton = new CheckBox { Name = "SunSet", Text = Localize ("Sunset") };
			CheckBox nightButton = new CheckBox { Name = "Night", Text = Localize ("Night") };
			var settingsGrid = new Grid ();
			// A 2 by 2 grid: sunrise top left, noon top right, sunset bottom left and night bottom
			// right.
			settingsGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f), new ColumnDefinition(0f, 0.5f) });
			settingsGrid.RowDefinitions.AddRange(new[] { new RowDefinition(0f, 0.5f), new RowDefinition(0f, 0.5f) });
			settingsGrid.AddChild(0, 0, sunriseButton);
			settingsGrid.AddChild(1, 0, noonButton);
			settingsGrid.AddChild(0, 1, sunsetButton);
			settingsGrid.AddChild(1, 1, nightButton);
			foreach (CheckBox box in new[] { sunriseButton, noonButton, sunsetButton, nightButton })
			{
				box.Margin = new Margin(10, 10);
				box.SetNewCheckboxStyle();
			}
			// Noon is 0, sunrise 1, sunset 2 and night 3, which is the index UpdateButtons stores.
			buttons.AddRange(new Button[] { noonButton, sunriseButton, sunsetButton, nightButton });
			sunriseButton.Clicked += delegate
			{
				UpdateButtons(sunriseButton);
			};
			noonButton.Clicked += delegate
			{
				UpdateButtons(noonButton);
			};
			sunsetButton.Clicked += delegate
			{
				UpdateButtons(sunsetButton);
			};
			nightButton.Clicked += delegate
			{
				UpdateButtons(nightButton);
			};
			var backButton = new Button(Localize ("Back"), false);
			backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
			mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(600f, 0f), new ColumnDefinition(0f, 1f, true) });
			// The title and Back rows are 100 px each, and the settings take the stretched middle
			// row of the 600 px middle column.
			mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(100f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
			mainGrid.AddChild(1, 0, titleText);
			mainGrid.AddChild(1, 1, settingsGrid);
			backButton.Margin = new Margin(200, 20);
			mainGrid.AddChild(1, 2, backButton);
		}

		void RenderText ( Button button, RenderingContext context, string p )
		{
		}

		/// <summary>
		/// The boxes work as one choice: the one chosen sets the situation's time to its place in
		/// buttons, and turning it off again goes back to the live time. The situation is kept.
		/// </summary>
		void UpdateButtons ( Button button )
		{
			// Reads the box's state when Clicked fires. Choosing sunset checks only sunset and
			// stores TimeId 2; turning it off clears every box and stores -1.
			bool chosen = ((CheckBox)button).Checked;
			foreach (CheckBox box in buttons)
				box.Checked = chosen && box == button;
			situation.TimeId = chosen ? buttons.IndexOf(button) : -1;
			// The situation is saved on every click, not only when leaving the page.
			LocalSettings.Instance.SharedSituation = situation.Serialize();
		}

		public override void OnNavigatedTo ()
		{
			base.OnNavigatedTo();
			// A TimeId of -1, or any value outside 0 to 3, leaves every box unchecked.
			for (int index = 0; index < buttons.Count; index++)
				((CheckBox)buttons[index]).Checked = index == situation.TimeId;
		}
	}
}
