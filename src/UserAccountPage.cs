using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Newtonsoft.Json.Linq;

namespace Alvatec.InfiniteRunway
{
    public class UserAccountPage : PageBase
    {
        TextBlock displayNameTextBlock;
        Button facebookConnectButton;
        Button googleConnectButton;
        Button logoutButton;
        Grid disconnectedGrid;
        Grid connectedGrid;
        TextBlock authenticationTextBlock;
        TextBlock totalTimeTextBlock;
        Grid connectingGrid;
        TabControl mainTabControl;
        Button signinButton;
        TextBlock reputationTextBlock;
        TextBlock standingTextBlock;
        TextBlock callSignTextBlock;
        bool noActiveSubscription;
        TextBlock upgradeSubscriptionTextBlock;
        GradeControl control;
        TextBlock subscriptionInfoText;

        #region Constructor
        public UserAccountPage()
        {
        }
		#endregion

        #region Page Implementation
        public override void OnNavigatedFrom(PageBase nextPage)
        {
            base.OnNavigatedFrom(nextPage);
            InfiniteFlightCloudService.Instance.AuthenticationCompleted -= CloudService_AuthenticationCompleted;
        }

        void standingTextBlock_Clicked(object sender, EventArgs e)
        {
            Abacus.ReportEvent("Ranking: Experience");
            Abacus.ReportEvent("Handling Rating: Experience");
        }

        void control_Clicked(object sender, EventArgs e)
        {
            Abacus.ReportEvent("Ranking: License");
            Abacus.ReportEvent("Handling Rating: License");
        }

        void subscriptionInfoTextBlock_Clicked(object sender, EventArgs e)
        {
            if (InfiniteFlightCloudService.UserState.IsAuthenticated == true && noActiveSubscription)
                return;

            // we need to log the users in, this cannot be 
            // done from here so we will navigate to the 
            // connection page
            PageManager.ResetPage(new ConnectionPage());
        }
        #endregion

        #region Control Implementations
        void SetupTabControl()
        {
            control = new GradeControl();

            connectedGrid = new Grid();

            logoutButton = new Button { Text = "LOGOUT" };
            connectedGrid.Children.Add(logoutButton);
        }

        public override void Destroy()
        {
            base.Destroy();
        }
        #endregion

        #region Commands
        void CloudService_AuthenticationCompleted(object sender, EventArgs e)
        {
            UpdateControls();
        }
        #endregion
        #region Updates

        void UpdateControls()
        {

        }
        public override void Udpate(float dt)
        {
            base.Udpate(dt);
        }

        public override void Render(RenderingContext context)
        {
            base.Render(context);
        }
        #endregion

        public TextBlock subscriptionInfoTextBlock
        {
            set
            {
            }
        }
    }
}
