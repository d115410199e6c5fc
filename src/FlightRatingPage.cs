using Alvatec.InfiniteRunway.ATC.Utils;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Threading.Tasks;

namespace Alvatec.InfiniteRunway
{
    class FlightRatingPage : PageBase
    {
        FlightRatingResults flightRatingResults;
        float currentReputation;
        float targetReputation;
        TextBlock currentReputationTextBlock;
        TextBlock violationCountTextBlock;
        TextBlock penaltyTextBlock;
        TextBlock reputationEarnedTextBlock;
        TextBlock currentStandingTextBlock;
        GradeControl control;

        #region Ctor
        public FlightRatingPage()
        {
        }
        #endregion

        #region Implementations
        void standingTextBlock_Clicked(object sender, EventArgs e)
        {
            PageManager.ResetPage(new UserAccountPage());
        }

        void control_Clicked(object sender, EventArgs e)
        {
            PageManager.ResetPage(new UserAccountPage());
        }
        #endregion

        #region Update & Render
        public override void Udpate(float dt)
        {
            base.Udpate(dt);
        }
        #endregion
        
        #region Async Calls
        private static void askContinueWithoutLoggingIn(object param0, EventArgs param1)
        {
        }

        private void onSubscriptionStartedSuccessfulButFailedToLogIn(Task<bool> res)
        {
        }

        private void onSuccessfulPurchaseAndLoginValidation(Task<bool> res2)
        {
        }
        #endregion
    }
}
