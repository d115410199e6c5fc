/*
 * Runs the account flow of the online service. The user picks how to sign in or sign up,
 * AuthenticationManager and InfiniteFlightCloudService take the chosen provider, and each sign-in
 * response code becomes a message, a name page, the subscription options or the page to go on to.
 * All panels share mainGrid's middle cell, and ShowPage makes one visible. Purchase panels exist
 * only when the page is built with PurchaseOptions; CloudService purchase events then switch the
 * panels or run ValidatePurchase, which saves the result to the service.
 */
using InfiniteFlight.DataTypes;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace Alvatec.InfiniteRunway
{
    public class ConnectionPage : PageBase
    {
        /// <summary>
        /// Page index for purchase options
        /// </summary>
        public const int PurchaseOptions = 1;

        Button connectButton;
        Button cancelButton;
        Button facebookSignInButton;
        Button googleSignInButton;
        Button facebookSignUpButton;
        Button googleSignUpButton;
        Button emailSignInButton;
        Button emailSignUpButton;
        public AuthProvider[] SupportedProviders
        {
            set
            {
            }
        }

        bool accountCreationMode;

        Button signinButton;
        TextBlock signupButton;
        Grid signUpPage;
        Grid signInPage;
        TextBlock serverCheckTextBlock;
        float alpha;
        Grid quotaCheckPage;
        Grid purchaseOptionsPage;
        Grid customSignUpPage;
        Button yearlyButton;
        Button monthlyButton;
        TextBlock subscriptionLookupTextBlock;
        /// <summary>
        /// The page AuthenticationSuccessful resets to; when null, a new UserAccountPage is used.
        /// </summary>
        PageBase redirectPage;
        Grid waitGrid;
        AuthProvider[] supportedProviders;
        bool usingPlatformPayment;

        #region Custom Constructor
        public ConnectionPage()
        {
            InitializePage();
        }

        public ConnectionPage(AuthProvider provider)
        {
        }

        /// <summary>
        /// The sign-in page showing the part asked for: PurchaseOptions, the Live membership's plans.
        /// </summary>
        public ConnectionPage(int page)
        {
            // The grid and sign-in panels must exist first, because ShowPurchaseOptions adds its
            // panels to mainGrid's middle cell and ShowPage then hides the sign-in ones.
            InitializePage();
            // Any other number leaves the sign-in options showing.
            if (page == PurchaseOptions)
            {
                ShowPurchaseOptions();
            }
        }

        public ConnectionPage(PageBase redirectPage)
        {
            // Kept for AuthenticationSuccessful, so a successful sign-in or purchase resets to
            // this page instead of a new UserAccountPage.
            this.redirectPage = redirectPage;
            InitializePage();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The sign-in options, one button for each way to sign in, under a title and over Back.
        /// </summary>
        void InitializePage()
        {
            var titleTextBlock = new TextBlock { Text = Strings.SignInTitle, FontSize = 32, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            facebookSignInButton = new Button(Strings.SignInWithFacebook, true);
            googleSignInButton = new Button(Strings.SignInWithGoogle, true);
            emailSignInButton = new Button(Strings.SignInWithEmail, false);
            facebookSignInButton.ButtonClicked += facebookSignInButton_ButtonClicked;
            googleSignInButton.ButtonClicked += googleSignInButton_ButtonClicked;
            emailSignInButton.ButtonClicked += emailSignInButton_ButtonClicked;
            signInPage = new Grid();
            // One star column, so each button spans the panel's full width, which mainGrid's 600
            // px middle column sets.
            signInPage.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            foreach (Button button in new[] { facebookSignInButton, googleSignInButton, emailSignInButton })
            {
                button.Margin = new Margin(0, 8);
                // Each button gets a fresh 76 px row, and Count - 1 is that row's index, so the
                // buttons stack in array order: Facebook in row 0, Google in row 1, email in row
                // 2.
                signInPage.RowDefinitions.Add(new RowDefinition(76f, 0f));
                signInPage.AddChild(0, signInPage.RowDefinitions.Count - 1, button);
            }
            // The email button is the one SignIn re-enables after an InvalidDisplayName response.
            signinButton = emailSignInButton;
            signupButton = new TextBlock { Text = Strings.SignUpLink, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            // The link swaps the sign-up panel in for the sign-in one in the same cell.
            signupButton.Clicked += (sender, e) => ShowPage(signUpPage);
            // Row 3, 60 px high, under the three sign-in buttons.
            signInPage.RowDefinitions.Add(new RowDefinition(60f, 0f));
            signInPage.AddChild(0, signInPage.RowDefinitions.Count - 1, signupButton);
            facebookSignUpButton = new Button(Strings.SignUpWithFacebook, true);
            googleSignUpButton = new Button(Strings.SignUpWithGoogle, true);
            facebookSignUpButton.ButtonClicked += facebookSignUpButton_ButtonClicked;
            googleSignUpButton.ButtonClicked += googleSignUpButton_ButtonClicked;
            signUpPage = new Grid();
            signUpPage.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            foreach (Button button in new[] { facebookSignUpButton, googleSignUpButton })
            {
                button.Margin = new Margin(0, 8);
                signUpPage.RowDefinitions.Add(new RowDefinition(76f, 0f));
                signUpPage.AddChild(0, signUpPage.RowDefinitions.Count - 1, button);
            }
            cancelButton = new Button(Strings.Back, false);
            cancelButton.Margin = new Margin(200, 20);
            // Back leaves the page whichever panel is showing.
            cancelButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            // The middle column is 600 px and the two star columns split what is left equally,
            // which centres the content.
            mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(600f, 0f), new ColumnDefinition(0f, 1f, true) });
            // Rows: a 100 px title, a star body that takes the rest, and 100 px for Back. On a 768
            // px high page the body gets 568 px.
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(100f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            mainGrid.AddChild(1, 0, titleTextBlock);
            // Both panels share the middle cell; the visibility that ShowPage sets decides which
            // one is seen.
            mainGrid.AddChild(1, 1, signInPage);
            mainGrid.AddChild(1, 1, signUpPage);
            mainGrid.AddChild(1, 2, cancelButton);
            // Leaves only the sign-in panel visible at the start.
            showSignInOptions(null, null);
        }
        void emailSignInButton_ButtonClicked(object sender, EventArgs e)
        {
            SignIn(AuthProvider.Email);
        }

        void googleSignUpButton_ButtonClicked(object sender, EventArgs e)
        {
            SignUp(AuthProvider.Google);
        }

        void facebookSignUpButton_ButtonClicked(object sender, EventArgs e)
        {
            SignUp(AuthProvider.Facebook);
        }

        void googleSignInButton_ButtonClicked(object sender, EventArgs e)
        {
            SignIn(AuthProvider.Google);
        }

        void facebookSignInButton_ButtonClicked(object sender, EventArgs e)
        {
            SignIn(AuthProvider.Facebook);
        }
        
        void termsTextBlock_Clicked(object sender, EventArgs e)
        {
        }

        void CheckQuota()
        {
        }

        /// <summary>
        /// Shows page and hides the page's other parts.
        /// </summary>
        void ShowPage(Grid page)
        {
            // Parts that were never built are null and skipped; the purchase and wait panels exist
            // only after ShowPurchaseOptions.
            foreach (Grid part in new[] { signInPage, signUpPage, quotaCheckPage, purchaseOptionsPage, customSignUpPage, waitGrid })
            {
                if (part != null)
                    part.IsVisible = part == page;
            }
        }
        #endregion

        #region Subscription
        /// <summary>
        /// This is an async void method, so callers such as LiveStatusPage.Connect get control back
        /// at its first await. Every outcome is reported here, through a message box or navigation,
        /// and nothing is returned to the caller.
        /// </summary>
        internal async void SignIn(AuthProvider authProvider)
        {
            SignInResponse response;

            try
            {
                // Authenticate obtains the provider's credentials; a false result ends the method
                // without any message.
                if (!await AuthenticationManager.Authenticate(authProvider))
                    return;

                // The service sign-in takes the provider's enum name, so AuthProvider.Google is
                // sent as "Google".
                response = await InfiniteFlightCloudService.SignIn(authProvider. ToString());
            }
            catch (ConnectionTimeoutException ex)
            {
                // Timeouts and service errors each get their own message. These more specific
                // catches must come before the general Exception catch below.
                MessageBox.Show(Strings.ConnectionTimedOut, Strings.Error);
                return;
            }

            catch (CloudServiceException ex)
            {
                // A CloudServiceException is shown as a wrong user name or password.
                MessageBox.Show(Strings.InvalidUserNameOrPassword, Strings.Error);
                return;
            }
            catch (Exception ex)
            {
                // Any other exception gets the generic message that the service cannot be reached.
                MessageBox.Show(Strings.UnableConnectIF, Strings.Error);
                return;
            }

            // The response code arrives as a number and is cast to SignInResponseCode; a number
            // with no case below falls to default.
            switch ((SignInResponseCode)response.ResponseCode)
            {
                case SignInResponseCode.Success:
                    AuthenticationSuccessful();
                    break;
                case SignInResponseCode.InvalidDisplayName:
                    // Re-enables the email sign-in button and signs out before asking for a new
                    // display name. DisplayNamePage opens only after the message box is closed,
                    // through its callback.
                    signinButton.IsEnabled = true;
                    InfiniteFlightCloudService.SignOut();
                    MessageBox.Show(Strings.UnableConnectIF, Strings.Error, MessageBoxButton.OK, (s) =>
                    PageManager.SetNextPage(new DisplayNamePage(null)));
                    break;
                case SignInResponseCode.InvalidNamesCombination:
                    // For a name clash the name page gets the provider, unlike the display-name
                    // case above, which passes null.
                    MessageBox.Show(Strings.NamesNotAvailable, Strings.Error, MessageBoxButton.OK, (s) =>
                    PageManager.SetNextPage(new DisplayNamePage(authProvider)));
                    break;
                case SignInResponseCode.InvalidDisplayNameAndNames:
                    MessageBox.Show(Strings.InvalidDisplayNameAndNames, Strings.Error, MessageBoxButton.OK, (s) =>
                    PageManager.SetNextPage(new DisplayNamePage(authProvider)));
                    break;
                case SignInResponseCode.InvalidUserCredentials:
                    MessageBox.Show(Strings.LoginFailed, Strings.Error);
                    break;
                case SignInResponseCode.Failed:
                    MessageBox.Show(Strings.UnableConnectIF, Strings.Error);
                    break;
                case SignInResponseCode.ActiveSubscriptionNotFound:
                    // A new client replaces the service's current one before the subscription
                    // options page is shown.
                    InfiniteFlightCloudService.Client = new AzureCloudClient("");
                    ShowExternalSubscriptionOptions();
                    break;
                default:
                    MessageBox.Show(Strings.UnableConnectIF, Strings.Error);
                    break;
            }
        }

        /// <summary>
        /// The common ending of sign-in, sign-up and a validated purchase: it goes to redirectPage
        /// when one was given, otherwise to a new UserAccountPage.
        /// </summary>
        void AuthenticationSuccessful()
        {
            if(redirectPage != null)
                PageManager.ResetPage(redirectPage);
            else
                PageManager.ResetPage(new UserAccountPage());
        }
        

        /// <summary>
        /// Takes the same first steps as SignIn, but every exception gets one message and the name
        /// cases go straight to DisplayNamePage without a message box.
        /// </summary>
        internal async void SignUp(AuthProvider authProvider)
        {
            // Determine provider
            string provider;
            switch (authProvider)
            {
                // Email has no sign-up route here, so it is stopped before any authentication.
                case AuthProvider.Email:
                    MessageBox.Show("AUTH ERROR", "INVALID PROVIDER");
                    return;
                default:
                    provider = authProvider.ToString();
                    break;
            }

            SignInResponse response;
            try
            {
                // Obtain Auth Credentials
                if (!await AuthenticationManager.Authenticate(authProvider))
                    return;

                // Signs in first with the provider's enum name; only an InvalidUserCredentials
                // response leads on to the registration check below.
                response = await InfiniteFlightCloudService.SignIn(provider);
            }
            catch (Exception)
            {
                MessageBox.Show(Strings.UnableConnectIF, Strings.Error);
                return;
            }

            // Handle response
            switch ((SignInResponseCode)response.ResponseCode)
            {
                case SignInResponseCode.Success:
                    AuthenticationSuccessful();
                    break;
                case SignInResponseCode.InvalidDisplayName:
                    PageManager.SetNextPage(new DisplayNamePage(null));
                    break;
                case SignInResponseCode.InvalidNamesCombination:
                    PageManager.SetNextPage(new DisplayNamePage(authProvider));
                    break;
                    
                case SignInResponseCode.InvalidDisplayNameAndNames:
                    PageManager.SetNextPage(new DisplayNamePage(authProvider));
                    break;
                    
                case SignInResponseCode.InvalidUserCredentials:
                    
                    // CanRegister asks whether this provider's user id may register, and the user
                    // is signed out whatever the answer is.
                    var canRegister = await InfiniteFlightCloudService.CanRegister(authProvider.ToString(), AuthenticationManager.UserId);

                    // sign out from client
                    InfiniteFlightCloudService.SignOut();

                    // AlreadyRegistered stops with a message, and InvalidName stops only for
                    // Google. Every other answer, and InvalidName for any other provider, falls
                    // through to the name page.
                    switch ((InfiniteFlightCloudService.CanRegisterResponse)canRegister.ResultCode)
                    {
                        // User already registered
                        case InfiniteFlightCloudService.CanRegisterResponse.AlreadyRegistered:
                            MessageBox.Show(null, Strings.AlreadyRegisteredMessage);
                            return;

                        // Valid to register, but we cannot verify user name
                        case InfiniteFlightCloudService.CanRegisterResponse.InvalidName:
                            if (authProvider == AuthProvider.Google)
                            {
                                // When the box answers false the flow ends; when it answers true
                                // the sign-in panel is shown instead of the name page.
                                if (!await MessageBox.Show(Strings.GetValidName, Strings.Error, MessageBoxButton.OKCancel))
                                    return;
                                showSignInOptions(null, null);
                                return;
                            }
                            break;
                    }

                    // A new registration resets to the name page, while the name cases above push
                    // it with SetNextPage.
                    PageManager.ResetPage(new DisplayNamePage(authProvider));
                    return;

                case SignInResponseCode.ActiveSubscriptionNotFound:
                    InfiniteFlightCloudService.Client = new AzureCloudClient("");
                    ShowExternalSubscriptionOptions();
                    break;

                default:
                    // An unexpected code shows the code's name as the message body.
                    MessageBox.Show("Invalid Response", ((SignInResponseCode)response.ResponseCode).ToString()); break;
            }
        }

        /// <summary>
        /// Used by both SignIn and SignUp when the response is ActiveSubscriptionNotFound; false is
        /// passed to the options page's constructor.
        /// </summary>
        void ShowExternalSubscriptionOptions()
        {
            PageManager.ResetPage(new ExternalSubscriptionOptionsPage(false));
        }

        internal void ShowPurchasePage()
        {
            // A new page built with PurchaseOptions, so the plans show in place of the sign-in
            // panel.
            PageManager.ResetPage(new ConnectionPage(PurchaseOptions));
        }
        #endregion

        #region Purchase
        /// <summary>
        /// The yearly and monthly plans, and the way back to signing in for a member; a wait panel
        /// shows while the store and the service take the purchase.
        /// </summary>
        void ShowPurchaseOptions()
        {
            // Only the int constructor builds these, so the fields stay null on other instances.
            yearlyButton = new Button(Strings.YearlyPlan, true) { Margin = new Margin(0, 8) };
            monthlyButton = new Button(Strings.MonthlyPlan, true) { Margin = new Margin(0, 8) };
            yearlyButton.ButtonClicked += yearlyButton_ButtonClicked;
            monthlyButton.ButtonClicked += monthlyButton_ButtonClicked;
            subscriptionLookupTextBlock = new TextBlock { Text = Strings.AlreadyMember, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            subscriptionLookupTextBlock.Clicked += subscriptionLookupTextBlock_Clicked;
            purchaseOptionsPage = new Grid();
            purchaseOptionsPage.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            // Rows: 80 px for the promotion text, two 76 px rows for the plans, and 60 px for the
            // link.
            purchaseOptionsPage.RowDefinitions.AddRange(new[] { new RowDefinition(80f, 0f), new RowDefinition(76f, 0f), new RowDefinition(76f, 0f), new RowDefinition(60f, 0f) });
            purchaseOptionsPage.AddChild(0, 0, new TextBlock { Text = Strings.ElitePromotionMessage, TextWrapping = Alvatec.Framework.Threading.TextWrapping.Wrap, TextAlignment = HorizontalAlignment.Center });
            purchaseOptionsPage.AddChild(0, 1, yearlyButton);
            purchaseOptionsPage.AddChild(0, 2, monthlyButton);
            purchaseOptionsPage.AddChild(0, 3, subscriptionLookupTextBlock);
            waitGrid = new Grid();
            waitGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            // A single star row, so the purchasing text is centred in the whole middle cell.
            waitGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            waitGrid.AddChild(0, 0, new TextBlock { Text = Strings.Purchasing, FontSize = 24, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center });
            // These go into the same cell as the sign-in panels; ShowPage below hides those
            // panels.
            mainGrid.AddChild(1, 1, purchaseOptionsPage);
            mainGrid.AddChild(1, 1, waitGrid);
            ShowPage(purchaseOptionsPage);
            // CloudService.Instance outlives the page, so these handlers are removed again in
            // OnNavigatedFrom.
            CloudService.Instance.GameItemPurchaseStarted += CloudService_GameItemPurchaseStarted;
            CloudService.Instance.GameItemPurchaseFailed += CloudService_GameItemPurchaseFailed;
            CloudService.Instance.GameItemPurchaseCompleted += CloudService_GameItemPurchaseCompleted;
        }

        /// <summary>
        /// Removing a handler that was never added leaves a C# event unchanged, so this works the
        /// same when ShowPurchaseOptions never ran.
        /// </summary>
        public override void OnNavigatedFrom(PageBase nextPage)
        {
            base.OnNavigatedFrom(nextPage);
            CloudService.Instance.GameItemPurchaseStarted -= CloudService_GameItemPurchaseStarted;
            CloudService.Instance.GameItemPurchaseFailed -= CloudService_GameItemPurchaseFailed;
            CloudService.Instance.GameItemPurchaseCompleted -= CloudService_GameItemPurchaseCompleted;
        }

        void subscriptionLookupTextBlock_Clicked(object sender, EventArgs e)
        {
            // The already-a-member link leads back to the sign-in panel of the same page.
            showSignInOptions(null, null);
        }

        void yearlyButton_ButtonClicked(object sender, EventArgs e)
        {
            // Hides the plans behind the wait panel before the store call starts.
            ShowPage(waitGrid);
            EliteCloudService.PurchaseItem("EliteMember.Year");
        }

        void monthlyButton_ButtonClicked(object sender, EventArgs e)
        {
            ShowPage(waitGrid);
            EliteCloudService.PurchaseItem("EliteMember.Month");
        }

        void CloudService_GameItemPurchaseStarted(object sender, GameItemPurchaseEventArgs e)
        {
            ShowPage(waitGrid);
        }

        /// <summary>
        /// The store has said why (its alert); the plans show again.
        /// </summary>
        void CloudService_GameItemPurchaseFailed(object sender, GameItemPurchaseEventArgs e)
        {
            ShowPage(purchaseOptionsPage);
        }

        void CloudService_GameItemPurchaseCompleted(object sender, GameItemPurchaseEventArgs e)
        {
            // Completion in the store is only the first step; the receipt must still pass
            // ValidatePurchase before the account is saved as subscribed.
            ValidatePurchase();
        }

        /// <summary>
        /// This is an async void method, started from the completion handler, so it reports every
        /// failure itself.
        /// </summary>
        async void ValidatePurchase()
        {
            // Prevent web access when simulating the app
            if (LocalSettings.Instance.Simulate)
                return;

            // Load User information
            var systemState = await InfiniteFlightCloudService.GetState(AuthenticationManager.UserId);

            bool result;
            string receipt;

            try
            {
                // EliteCloudService.ValidatePurchase returns whether the receipt is valid and the
                // receipt itself; both are kept for the settings below.
                var response = await EliteCloudService.ValidatePurchase();

                result = response.Result;
                receipt = response.Receipt;
            }

            catch (AccountInUseException ex)
            {
                // For this case and the next one, OK keeps the page and Cancel resets to the home
                // page.
                MessageBox.Show("Account in use", Strings.Warning, MessageBoxButton.OKCancel, (r) =>
                    {
                        if (r == MessageBoxResult.Cancel)
                        {
                            PageManager.ResetPage(new IntroPage());
                        }
                    });
                return;
            }

            catch (AlreadyExistException ex)
            {
                MessageBox.Show("Account already registered", Strings.Warning, MessageBoxButton.OKCancel, (r) =>
                    {
                        if (r == MessageBoxResult.Cancel)
                        {
                            PageManager.ResetPage(new IntroPage());
                        }
                    });
                return;
            }

            catch (Exception ex)
            {
                MessageBox.Show(Strings.InvalidResponseTitle, Strings.UnableToConnect);
                return;
            }

            // Validate remote receipt
            CloudSettings settings;
            //validation succeeded
            if (result)
            {
                Trace.WriteLine("Update subscription status");
                // A new CloudSettings replaces InfiniteFlightCloudService.Settings. It holds only
                // the purchase status and, below, the receipt, whether validation passed or
                // failed.
                settings = new CloudSettings 
                    { Purchasestatus = (int)SubscriptionStatus.Subscribed };

            }
            //validation failed
            else
            {
                Trace.WriteLine("Update subscription status: failed");
                settings = new CloudSettings 
                    { Purchasestatus = (int)SubscriptionStatus.PurchaseFailed };
            }

            // The receipt is stored even when validation failed.
            settings.Purchaseinfo = receipt;

            InfiniteFlightCloudService.Settings = settings;

            try
            {
                // UpdateSettings sends the new settings for the signed-in user id; any failure
                // here ends the method before AuthenticationSuccessful.
                await InfiniteFlightCloudService.UpdateSettings(AuthenticationManager.UserId);
            }
            catch (InvalidAuthenticationException)
            {
                MessageBox.Show(Strings.InvalidResponseTitle, Strings.InvalidUserNameOrPassword);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.InvalidResponseTitle, Strings.UnableToConnect);
                return;
            }
            // Only a passed validation moves on; a failed one is saved as PurchaseFailed and the
            // page stays.
            if (result)
                AuthenticationSuccessful();
        }
        #endregion

        #region Updates
        public override void Update(float p)
        {
            base.Update(p);
        }

        public bool IsUsingPlatformPayment
        {
            set
            {
            }
        }

        private static void askContinueWithoutLoggingIn(object sender, EventArgs e)
        {
        }

        private void showSignInOptions(object sender, EventArgs e)
        {
            ShowPage(signInPage);
        }

        private static void onSubscriptionStartedSuccessfulButFailedToLogIn(MessageBoxResult result)
        {
        }
        #endregion
    }
}
