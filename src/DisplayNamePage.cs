using System;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Where the user chooses the display name of the account made with a provider; with no
    /// provider, of the account already signed in to.
    /// </summary>
    public class DisplayNamePage : PageBase
    {
        AuthProvider? provider;
        TextBlock nameTextBlock;

        public DisplayNamePage(AuthProvider? provider)
        {
            this.provider = provider;
            var titleTextBlock = new TextBlock { Text = Strings.ChooseDisplayName, FontSize = 32, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            nameTextBlock = new TextBlock { IsEditable = true, ShowOutline = true, OutlineColor = UIResources.TextForegroundColor, VerticalTextAlignment = VerticalAlignment.Center };
            var okButton = new Button(Strings.OK, true);
            okButton.ButtonClicked += okButton_ButtonClicked;
            var backButton = new Button(Strings.Back, false);
            backButton.ButtonClicked += (sender, e) => PageManager.ResetPage(new ConnectionPage());
            mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(600f, 0f), new ColumnDefinition(0f, 1f, true) });
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(100f, 0f), new RowDefinition(60f, 0f), new RowDefinition(90f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            mainGrid.AddChild(1, 0, titleTextBlock);
            mainGrid.AddChild(1, 1, nameTextBlock);
            okButton.Margin = new Margin(0, 12);
            mainGrid.AddChild(1, 2, okButton);
            backButton.Margin = new Margin(200, 20);
            mainGrid.AddChild(1, 4, backButton);
        }

        /// <summary>
        /// Signs in with the provider again and makes the account under the name typed (or renames
        /// the account), then signs in to it: a new account at once, a renamed one from the sign-in page.
        /// </summary>
        async void okButton_ButtonClicked(object sender, EventArgs e)
        {
            AuthProvider signInProvider = provider ?? AuthenticationManager.Provider;
            try
            {
                if (!await AuthenticationManager.Authenticate(signInProvider))
                    return;
                if (provider != null)
                    await InfiniteFlightCloudService.Register(nameTextBlock.Text);
                else
                    InfiniteFlightCloudService.Instance.UpdateDisplayName(nameTextBlock.Text);
            }
            catch (Exception)
            {
                MessageBox.Show(Strings.UnableConnectIF, Strings.Error);
                return;
            }
            var connectionPage = new ConnectionPage();
            PageManager.ResetPage(connectionPage);
            if (provider != null)
                connectionPage.SignIn(signInProvider);
        }
    }
}
