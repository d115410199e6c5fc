/*
 * Shows the rating of the flight just ended, taken from ATCFlightAnalyzer.Results, and Update
 * animates the reputation figure up to its value. When the user is signed in, LoadStanding
 * afterwards fills the standing line and the grade levels from the service; until it returns, or
 * if it fails, those stay empty. Tapping the standing or the grades opens the account page,
 * Logbook pushes the logbook, and Continue resets to NextPage.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC.Utils;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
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
        GradeControl gradeControl;

        #region Ctor
        /// <summary>
        /// The rating of the flight just ended: the reputation it earned, counting up, its
        /// violations and their penalty, then the pilot's standing and grades, which open the
        /// account page when tapped, and Continue.
        /// </summary>
        public FlightRatingPage()
        {
            // With no results a new, empty FlightRatingResults is used, so the figures below read
            // its defaults rather than a null.
            flightRatingResults = ATCFlightAnalyzer.Results ?? new FlightRatingResults();
            targetReputation = (float)flightRatingResults.Value;
            NextPage = new IntroPage();

            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
            // Row 0 is a 100 px title and rows 1 to 5 are 60 px (earned label, reputation,
            // violations, penalty, standing). Row 6 is the star row for the grades and row 7 holds
            // the 100 px buttons.
            for (int row = 0; row < 6; row++)
                mainGrid.RowDefinitions.Add(new RowDefinition(row == 0 ? 100f : 60f, 0f));
            mainGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            mainGrid.RowDefinitions.Add(new RowDefinition(100f, 0f));

            var title = new TextBlock { Text = Strings.FlightRatingTitle, FontSize = 32, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            mainGrid.AddChild(0, 0, title);
            reputationEarnedTextBlock = new TextBlock { Text = Strings.ReputationEarned, TextAlignment = HorizontalAlignment.Center };
            mainGrid.AddChild(0, 1, reputationEarnedTextBlock);
            currentReputationTextBlock = new TextBlock { FontSize = 28, TextAlignment = HorizontalAlignment.Center };
            mainGrid.AddChild(0, 2, currentReputationTextBlock);
            violationCountTextBlock = new TextBlock { Text = string.Format(Strings.ViolationCountFormat, flightRatingResults.ViolationCount), TextAlignment = HorizontalAlignment.Center };
            mainGrid.AddChild(0, 3, violationCountTextBlock);
            // PenaltyRatio is a fraction and is shown times 100, so 0.15 shows as 15.
            penaltyTextBlock = new TextBlock { Text = string.Format(Strings.PenaltyFormat, flightRatingResults.PenaltyRatio * 100), TextAlignment = HorizontalAlignment.Center };
            mainGrid.AddChild(0, 4, penaltyTextBlock);
            currentStandingTextBlock = new TextBlock { TextAlignment = HorizontalAlignment.Center };
            currentStandingTextBlock.Clicked += standingTextBlock_Clicked;
            mainGrid.AddChild(0, 5, currentStandingTextBlock);
            gradeControl = new GradeControl { Margin = new Margin(20, 10) };
            gradeControl.Tapped += gradeControl_Tapped;
            mainGrid.AddChild(0, 6, gradeControl);
            var buttons = new Grid();
            // Two half-width columns: Logbook on the left, Continue on the right.
            buttons.ColumnDefinitions.Add(new ColumnDefinition(0f, 0.5f));
            buttons.ColumnDefinitions.Add(new ColumnDefinition(0f, 0.5f));
            buttons.RowDefinitions.Add(new RowDefinition(0f, 1f));
            var logbookButton = new Button(Strings.Logbook, false) { Margin = new Margin(60, 20) };
            logbookButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new LogbookPage());
            buttons.AddChild(0, 0, logbookButton);
            var continueButton = new Button(Strings.BtnContinue, true) { Margin = new Margin(60, 20) };
            // NextPage is read when Continue is tapped, not when the page is built, so a later
            // change to it is followed.
            continueButton.ButtonClicked += (sender, e) => PageManager.ResetPage(NextPage);
            buttons.AddChild(1, 0, continueButton);
            mainGrid.AddChild(0, 7, buttons);
            // Only a signed-in user has a standing and grades to load.
            if (CloudService.UserState.IsAuthenticated)
                LoadStanding();
        }

        /// <summary>
        /// The pilot's standing and grades, as the service has them.
        /// </summary>
        async void LoadStanding()
        {
            try
            {
                var api = new ApiCall();
                // GetUserDetails(true) returns a sequence, and its first entry, if there is one,
                // is taken as the pilot's.
                UserDetails details = (await api.GetUserDetails(true)).FirstOrDefault();
                ATCSettings settings = await api.GetATCSettings(new ATCSettings());
                // Each part is shown only when it came back, so missing details or grade levels
                // leave that line as it was.
                if (details != null)
                    currentStandingTextBlock.Text = string.Format(Strings.StandingFormat, details.Standing);
                if (settings != null && settings.GradeLevels != null)
                    gradeControl.Levels = settings.GradeLevels;
            }
            catch (Exception)
            {
                // Without the service the page shows the flight's rating alone.
            }
        }
        #endregion

        /// <summary>
        /// Where Continue goes: home, unless the page that showed this one says otherwise.
        /// </summary>
        public PageBase NextPage { get; set; }

        #region Implementations
        void standingTextBlock_Clicked(object sender, EventArgs e)
        {
            PageManager.ResetPage(new UserAccountPage());
        }

        void gradeControl_Tapped(object sender, EventArgs e)
        {
            PageManager.ResetPage(new UserAccountPage());
        }
        #endregion

        #region Update & Render
        public override void Update(float dt)
        {
            base.Update(dt);
            // The reputation counts up to what the flight earned in about two seconds.
            currentReputation = Math.Min(targetReputation, currentReputation + Math.Max(targetReputation / 2, 1) * dt);
            // The rate is half the target per second but at least 1. A target of 40 rises 20 per
            // second and arrives in 2 s, and 0.6 rises 1 per second and arrives in 0.6 s. Math.Min
            // takes a negative target on the first frame.
            currentReputationTextBlock.Text = string.Format(Strings.ReputationFormat, currentReputation);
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
