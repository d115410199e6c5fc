/*
 * Sign-in dialog for the cloud account. The constructor builds two grids over the same area: one
 * with the provider buttons and cancel, one with logout. UpdateControls shows one of them,
 * depending on whether InfiniteFlightCloudService.UserState is authenticated. A provider button
 * hands sign-in to a new ConnectionPage that is made the next page, then disposes the dialog.
 * Logout signs out and swaps the grids while the dialog stays open. Show puts the dialog in
 * UIManager's modal slot, and Dispose does its work only while the dialog still has children.
 */
using System;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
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
			// Alpha 245 leaves the background almost opaque.
			BackgroundColor = new Color(24, 30, 40, 245);
			int width = UiDevice.Instance.ScreenWidth, height = UiDevice.Instance.ScreenHeight;
			// The dialog is centred at half the screen width and 55% of its height; on a 1024 by
			// 768 screen that gives X 256, Y 172, width 512 and height 422, the fractions
			// truncated by the int casts.
			Bounds = new Rectangle((int)(width * 0.25f), (int)(height * 0.225f), (int)(width * 0.5f), (int)(height * 0.55f));

			// A 44 px accent strip; the title and close button below are also 44 px tall, so the
			// three share one header band.
			Canvas bg = new Canvas { Height = 44, VerticalAlignment = VerticalAlignment.Top, BackgroundColor = UIResources.AccentColor };
			AddChild(bg);

			TextBlock title = new TextBlock();
			title.Font = UIResources.BoldFont;
			title.Height = 44;
			title.VerticalAlignment = VerticalAlignment.Top;
			// The 56 px right margin keeps the title clear of the 44 px close button at the right
			// edge.
			title.Margin = new Margin(12, 0, 56, 0);
			title.TextAlignment = HorizontalAlignment.Left;
			title.VerticalTextAlignment = VerticalAlignment.Center;
			title.Text = Strings.Get("ATCCloudDialog_Title");
			AddChild(title);

			Button closeButton = new Button("X", false);
			closeButton.Width = 44;
			closeButton.Height = 44;
			closeButton.HorizontalAlignment = HorizontalAlignment.Right;
			closeButton.VerticalAlignment = VerticalAlignment.Top;
			// Disposing is the whole close action; nothing else is undone or saved.
			closeButton.ButtonClicked += delegate(object sender, EventArgs e)
			{
				Dispose();
			};
			AddChild(closeButton);

			connectionGrid = new Grid();
			// The 58 px top margin puts the grid 14 px below the 44 px header.
			connectionGrid.Margin = new Margin(12, 58, 12, 12);
			connectionGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
			// Five star rows weighted 1, 1, 2, 1, 1 share the height in sixths, so the third row,
			// holding the Google button, gets twice the share of the others. The fifth row is left
			// empty.
			foreach (float weight in new float[] { 1, 1, 2, 1, 1 })
				connectionGrid.RowDefinitions.Add(new RowDefinition(0f, weight) { HasStar = true });

			TextBlock loginText = new TextBlock();
			loginText.TextAlignment = HorizontalAlignment.Center;
			loginText.VerticalTextAlignment = VerticalAlignment.Top;
			loginText.Text = Strings.Get("ATCCloudDevice_LoginText");

			facebookConnectButton = new Button(Strings.Get("ATCCloudDevice_ConnectFacebook"), true);
			// A 280 px button centred in the dialog.
			facebookConnectButton.Width = 280;
			facebookConnectButton.Height = 44;
			facebookConnectButton.HorizontalAlignment = HorizontalAlignment.Center;
			facebookConnectButton.ButtonClicked += new EventHandler(facebookConnectButton_ButtonClicked);

			googleConnectButton = new Button(Strings.Get("ATCCloudDevice_ConnectGoogle"), true);
			googleConnectButton.Width = 280;
			googleConnectButton.Height = 44;
			googleConnectButton.HorizontalAlignment = HorizontalAlignment.Center;
			googleConnectButton.ButtonClicked += new EventHandler(googleConnectButton_ButtonClicked);

			// Cancel only disposes the dialog; it starts nothing.
			cancelButton = new Button(Strings.Get("Tuning_Buttons_Cancel"), false);
			cancelButton.Width = 280;
			cancelButton.Height = 44;
			cancelButton.HorizontalAlignment = HorizontalAlignment.Center;
			cancelButton.ButtonClicked += delegate(object sender, EventArgs e)
			{
				Dispose();
			};
			
			// AddChild takes the column, then the row: text in row 0, Facebook in row 1, Google in
			// row 2 and cancel in row 3.
			connectionGrid.AddChild(0, 0, loginText);
			connectionGrid.AddChild(0, 1, facebookConnectButton);
			connectionGrid.AddChild(0, 2, googleConnectButton);
			connectionGrid.AddChild(0, 3, cancelButton);
			AddChild(connectionGrid);

			connectedGrid = new Grid();
			connectedGrid.Margin = new Margin(12, 58, 12, 12);
			connectedGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
			// Two star rows weighted 1 and 4, so the logout button in row 0 sits in the top fifth
			// of the grid.
			connectedGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
			connectedGrid.RowDefinitions.Add(new RowDefinition(0f, 4f) { HasStar = true });

			logoutButton = new Button(Strings.Get("CloudLoginDialog_LogoutButton"), false);
			logoutButton.Width = 280;
			logoutButton.Height = 44;
			logoutButton.HorizontalAlignment = HorizontalAlignment.Center;
			logoutButton.ButtonClicked += delegate(object sender, EventArgs e)
			{
				// After signing out, UpdateControls switches the dialog to the sign-in grid
				// without closing it.
				InfiniteFlightCloudService.SignOut();
				UpdateControls();
			};

			connectedGrid.AddChild(0, 0, logoutButton);
			AddChild(connectedGrid);

			// Sets the initial visibility, so exactly one grid is shown from the start.
			UpdateControls();
		}

		/// <summary>
		/// Shows the dialog over the page, as the modal dialog.
		/// </summary>
		public void Show()
		{
			UIManager.Instance.ModalDialog = this;
		}

		/// <summary>
		/// Shows exactly one of the two grids: the ways to sign in while the user is not signed in
		/// to the cloud account, else the logout.
		/// </summary>
		private void UpdateControls()
		{
			// The two buttons' enabled state is tied to the same flag as the grids, so they can be
			// clicked only while the sign-in grid is shown.
			bool offline = !InfiniteFlightCloudService.UserState.IsAuthenticated;

			facebookConnectButton.IsEnabled = offline;
			googleConnectButton.IsEnabled = offline;

			connectionGrid.IsVisible = offline;
			connectedGrid.IsVisible = !offline;
		}

		/// <summary>
		/// Signs in with the provider from the sign-in page, which goes on to the account page.
		/// </summary>
		private static void Connect(AuthProvider provider)
		{
			var connectionPage = new ConnectionPage();
			// The connection page becomes the next page before its sign-in starts.
			PageManager.SetNextPage(connectionPage);
			connectionPage.SignIn(provider);
		}

		private void facebookConnectButton_ButtonClicked(object sender, EventArgs e)
		{
			// Sign-in continues on the connection page after this dialog is disposed.
			Connect(AuthProvider.Facebook);
			UpdateControls();
			Dispose();
		}

		private void googleConnectButton_ButtonClicked(object sender, EventArgs e)
		{
			Connect(AuthProvider.Google);
			UpdateControls();
			Dispose();
		}

		/// <summary>
		/// Cleans up only while the dialog still has children, and lets go of the screen.
		/// </summary>
		public override void Dispose()
		{
			// Close runs in the same branch as base.Dispose, so only a call made while the dialog
			// still has children also closes it.
			if (Children.Count > 0)
			{
				base.Dispose();
				Close();
			}
		}

		public override void Render(RenderingContext context)
		{
			// A 1 px frame round the dialog, over the edge of its background.
			base.Render(context);
			Rectangle bounds = Bounds;
			// Top and bottom lines, then left and right lines, each 1 px thick. Bottom and Right
			// lie one past the last pixel, hence the minus 1; with Y 172 and height 422 the bottom
			// line is drawn at 593.
			context.DrawRectangle(new Rectangle(bounds.X, bounds.Y, bounds.Width, 1), UIResources.InactiveForegroundColor);
			context.DrawRectangle(new Rectangle(bounds.X, bounds.Bottom - 1, bounds.Width, 1), UIResources.InactiveForegroundColor);
			context.DrawRectangle(new Rectangle(bounds.X, bounds.Y, 1, bounds.Height), UIResources.InactiveForegroundColor);
			context.DrawRectangle(new Rectangle(bounds.Right - 1, bounds.Y, 1, bounds.Height), UIResources.InactiveForegroundColor);
		}
	}
}
