using System;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Modal dialog that signs the user in to the cloud and out again. It swaps between a sign-in
	/// grid and a signed-in grid.
	/// </summary>
	public class CloudLoginDialog : Canvas
	{
		private Button cancelButton;
		private Grid connectionGrid;
		private Grid connectedGrid;
		private Button facebookConnectButton;
		private Button googleConnectButton;
		private Button logoutButton;

		public CloudLoginDialog()
		{
			AlignToParentSize = false;
			Color = Colors.BackgroundForDialogueBoxes;
			// The dialog is half the screen wide and 55% of its height. The offsets centre it: (1
			// - 0.5) / 2 = 0.25 and (1 - 0.55) / 2 = 0.225.
			Size = new Vector2(Main.Width * 0.5f, Main.Height * 0.55f);
			FixedPosition = new Vector2(Main.Width * 0.25f, Main.Height * 0.225f);

			if (Main.IsLightTheme == true)
			{
				// In the light theme the background is made mostly transparent.
				Color.A = 90;
			}

			Canvas bg = new Canvas();
			bg.AlignToParentSize = false;
			bg.Size = new Vector2(Size.X, 44);
			bg.Position = new Vector2(0, 0);
			bg.Color = Colors.HighlightTextColor;
			AddChild(bg);

			TextBlock title = new TextBlock();
			title.Font = FontCache.Get(TextFontType.DialogTitle);
			title.Size = new Vector2(Size.X, 44);
			title.Position = new Vector2(12, -1);
			title.Color = Colors.GuiPanelTitleTextColor;
			title.Alignment = TextAlignment.Left;
			title.VerticalAlignment = VerticalAlignment.Center;
			title.Text = LocalizedStrings.Instance.Get("ATCCloudDialog_Title");
			AddChild(title);

			AttachedButton closeButton = new AttachedButton();
			closeButton.AlignToParentSize = false;
			closeButton.Size = new Vector2(44, 44);
			// The close button is pinned to the top-right corner, inside the 44 px title bar.
			closeButton.FixedPosition = new Vector2(Size.X - 44, 0);
			closeButton.BackgroundImage = Manager.Get("window_close.png");
			closeButton.BackgroundHighlightImage = Manager.Get("window_close_highlight.png");
			closeButton.ButtonClicked += delegate(object sender, EventArgs e)
			{
				Dispose();
			};
			AddChild(closeButton);

			connectionGrid = new Grid();
			connectionGrid.AlignToParentSize = false;
			connectionGrid.Size = new Vector2(Size.X - 24, Size.Y - 70);
			connectionGrid.Position = new Vector2(12, 58);
			connectionGrid.HorizontalColumns = 1;
			// Five rows weighted 1,1,2,1,1, so the third row gets double height. Only four rows
			// are filled.
			connectionGrid.VerticalWeights = new float[] { 1, 1, 2, 1, 1 };

			TextBlock loginText = new TextBlock();
			loginText.Font = FontCache.Get(TextFontType.ATCBlackLabels);
			loginText.Color = Colors.BackgroundForDialogueBoxes;
			loginText.Size = new Vector2(Size.X - 24, 0);
			loginText.Alignment = TextAlignment.Center;
			loginText.VerticalAlignment = VerticalAlignment.Top;
			loginText.Text = LocalizedStrings.Instance.Get("ATCCloudDevice_LoginText");

			facebookConnectButton = new Button();
			facebookConnectButton.Text.Text = LocalizedStrings.Instance.Get("ATCCloudDevice_ConnectFacebook");
			// An x of half the width minus 100 centres a 200 px button in the dialog.
			facebookConnectButton.FixedPosition = new Vector2(Size.X / 2 - 100, 0);
			facebookConnectButton.Size = new Vector2(200, 44);
			facebookConnectButton.BackgroundImage = Manager.Get("messages_button.png");
			facebookConnectButton.BackgroundHighlightImage = Manager.Get("messages_button_highlight.png");
			facebookConnectButton.ButtonClicked += new EventHandler(facebookConnectButton_ButtonClicked);

			googleConnectButton = new Button();
			googleConnectButton.Text.Text = LocalizedStrings.Instance.Get("ATCCloudDevice_ConnectGoogle");
			googleConnectButton.FixedPosition = new Vector2(Size.X / 2 - 100, 0);
			googleConnectButton.Size = new Vector2(200, 44);
			googleConnectButton.BackgroundImage = Manager.Get("messages_button.png");
			googleConnectButton.BackgroundHighlightImage = Manager.Get("messages_button_highlight.png");
			googleConnectButton.ButtonClicked += new EventHandler(googleConnectButton_ButtonClicked);

			cancelButton = new Button();
			cancelButton.Text.Text = LocalizedStrings.Instance.Get("Tuning_Buttons_Cancel");
			cancelButton.FixedPosition = new Vector2(Size.X / 2 - 100, 0);
			cancelButton.Size = new Vector2(200, 44);
			cancelButton.BackgroundImage = Manager.Get("messages_button.png");
			cancelButton.BackgroundHighlightImage = Manager.Get("messages_button_highlight.png");
			cancelButton.ButtonClicked += delegate(object sender, EventArgs e)
			{
				Dispose();
			};
			
			connectionGrid.AddChild(loginText, 0, 0);
			connectionGrid.AddChild(facebookConnectButton, 0, 1);
			connectionGrid.AddChild(googleConnectButton, 0, 2);
			connectionGrid.AddChild(cancelButton, 0, 3);
			AddChild(connectionGrid);

			connectedGrid = new Grid();
			connectedGrid.AlignToParentSize = false;
			connectedGrid.Size = new Vector2(Size.X - 24, Size.Y - 70);
			connectedGrid.Position = new Vector2(12, 58);
			connectedGrid.HorizontalColumns = 1;
			// Weights 1:4 keep the logout button in the top fifth of the grid.
			connectedGrid.VerticalWeights = new float[] { 1, 4 };

			logoutButton = new Button();
			logoutButton.Text.Text = LocalizedStrings.Instance.Get("CloudLoginDialog_LogoutButton");
			logoutButton.FixedPosition = new Vector2(Size.X / 2 - 100, 0);
			logoutButton.Size = new Vector2(200, 44);
			logoutButton.BackgroundImage = Manager.Get("window_button.png");
			logoutButton.BackgroundHighlightImage = Manager.Get("window_button_highlight.png");
			logoutButton.ButtonClicked += delegate(object sender, EventArgs e)
			{
				// Refresh straight after logout so the sign-in grid appears without reopening the
				// dialog.
				App.CloudLogout();
				UpdateControls();
			};

			connectedGrid.AddChild(logoutButton, 0, 0);
			AddChild(connectedGrid);

			UpdateControls();
		}

		/// <summary>
		/// Shows exactly one of the two grids, based on the ratings service's offline flag.
		/// </summary>
		private void UpdateControls()
		{
			bool offline = FlightRatingsService.Instance.IsOffline;

			facebookConnectButton.Enabled = offline;
			googleConnectButton.Enabled = offline;

			connectionGrid.Visible = offline;
			connectedGrid.Visible = !offline;
		}

		private void facebookConnectButton_ButtonClicked(object sender, EventArgs e)
		{
			// The sign-in call is followed by a refresh and then the dialog closes.
			App.ConnectToFacebook();
			UpdateControls();
			Dispose();
		}

		private void googleConnectButton_ButtonClicked(object sender, EventArgs e)
		{
			App.ConnectToGoogle();
			UpdateControls();
			Dispose();
		}

		/// <summary>
		/// Cleans up only while the dialog still has children. It also clears UpperLayer, which
		/// takes down whatever that layer holds along with this dialog.
		/// </summary>
		public override void Dispose()
		{
			if (Children.Count > 0)
			{
				base.Dispose();
				UpperLayer.Instance.Clear();
			}
		}

		public override void Render(RenderingContext context)
		{
			// Draws the filled background with a 1 px frame before the children, so the children
			// paint on top of it.
			context.DrawRectangleWithMargin(Color, new Rectangle((int)X, (int)Y, (int)X2, (int)Y2), 1, 1, Colors.GuiPanelFrameColor);
			base.Render(context);
		}
	}
}
