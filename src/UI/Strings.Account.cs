/*
 * Supplies the account texts of Strings: the captions for each sign-in and sign-up route, the plan
 * names, and the titles and messages shown when signing in or connecting fails. It also holds the
 * labels of the pilot's counts. None takes a format argument, so each is shown as stored. Strings
 * is one class across all its files, so every field name here must differ from the names in its
 * other parts, or the build fails.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string SignInTitle = "Sign in to your account";
        public static string SignInWithFacebook = "Sign in with Facebook";
        public static string SignInWithGoogle = "Sign in with Google";
        public static string SignInWithEmail = "Sign in with e-mail";
        public static string SignUpLink = "New here? Sign up";
        public static string SignUpWithFacebook = "Sign up with Facebook";
        public static string SignUpWithGoogle = "Sign up with Google";
        public static string ChooseDisplayName = "Choose your display name";
        /// <summary>
        /// NoActiveSubscription and SubscribeElsewhere share their first sentence, but they are
        /// separate fields, so editing one leaves the other as it is.
        /// </summary>
        public static string NoActiveSubscription = "Your account has no active subscription.";
        public static string SubscribeElsewhere = "Your account has no active subscription. Subscribe on the service's web site, then sign in again.";
        public static string Subscribe = "Subscribe";
        public static string YearlyPlan = "Elite: one year";
        public static string MonthlyPlan = "Elite: one month";
        public static string AlreadyMember = "Already a member? Sign in";
        public static string CallSign = "Call sign";
        public static string ChooseCallSign = "choose one";
        public static string Subscribed = "Subscribed";
        public static string Standing = "Standing";
        public static string SignedIn = "Signed in";
        public static string NotSignedIn = "Not signed in";
        public static string Airline = "Airline";
        public static string GeneralAviation = "General aviation";
        public static string NoSuffix = "(no suffix)";
        /// <summary>
        /// These prefixed names stay as they stand. Get and direct references use the exact,
        /// case-sensitive field name, so renaming one breaks every lookup by the old name, and Get
        /// then shows the old name itself.
        /// </summary>
        public static string ATCCloudDialog_Title = "Cloud account";
        public static string ATCCloudDevice_LoginText = "Sign in to your cloud account.";
        public static string ATCCloudDevice_ConnectFacebook = "Connect with Facebook";
        public static string ATCCloudDevice_ConnectGoogle = "Connect with Google";
        /// <summary>
        /// Tuning_Buttons_Cancel has the same text as ATCCancel in Strings.Live, but the two are
        /// separate fields and change independently.
        /// </summary>
        public static string Tuning_Buttons_Cancel = "Cancel";
        public static string CloudLoginDialog_LogoutButton = "Logout";
        public static string Error = "Error";
        public static string Warning = "Warning";
        public static string ConnectionTimedOut = "The connection timed out.";
        public static string InvalidUserNameOrPassword = "Invalid user name or password.";
        public static string UnableConnectIF = "Unable to connect to the service.";
        public static string UnableToConnect = "Unable to connect.";
        public static string InvalidResponseTitle = "Invalid response";
        public static string NamesNotAvailable = "These names are not available.";
        public static string InvalidDisplayNameAndNames = "The display name and names are not valid.";
        public static string LoginFailed = "Sign-in failed.";
        public static string AlreadyRegisteredMessage = "This account is already registered.";
        public static string GetValidName = "We could not get a valid name from your account. Sign in with another account?";
        /// <summary>
        /// These count labels carry no {0}, so the number they go with is never put in by a format;
        /// only the word comes from here.
        /// </summary>
        public static string Hours = "hours";
        public static string Landings = "landings";
        public static string ShortGhostings = "ghostings (short period)";
        public static string MediumGhostings = "ghostings (medium period)";
        public static string ShortViolations = "violations (short period)";
        public static string MediumViolations = "violations (medium period)";
        public static string RefreshList = "Refresh list";
        public static string NoAirports = "No airports with inbound flights.";
        public static string IncomingAirplanes = "Incoming airplanes";
    }
}
