using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InfiniteFlight.DataTypes;
using LibNoise.Xna;
using Microsoft.WindowsAzure.MobileServices;
using Foundation;
using StoreKit;
using ProtoBuf;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Alvatec.InfiniteRunway.Utils;
using System.Threading;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.ATC;

using UIKit;
using System.Diagnostics;


namespace Alvatec.InfiniteRunway
{
	public class InfiniteFlightCloudService : CloudService
	{
		#region CloudService Implementation

		[ProtoContract]
		public class AuthData {
			private string token;
			private string userID;
			private string additionalToken;
			private AuthProvider provider;
			private string email;
			private string password;

			[ProtoMember(1)] public string Token { get { return token; } set { token = value; } }
			[ProtoMember(2)] public string UserID { get { return userID; } set { userID = value; } }
			[ProtoMember(3)] public string AdditionalToken { get { return additionalToken; } set { additionalToken = value; } }
			[ProtoMember(4)] public AuthProvider Provider { get { return provider; } set { provider = value; } }
			[ProtoMember(5)] public string Email { get { return email; } set { email = value; } }
			[ProtoMember(6)] public string Password { get { return password; } set { password = value; } }
		}
		private const string TokenFilename = "Auth.pbf";
		protected static string akey = "YOUR_APPLICATION_KEY";
		public static MobileServiceClient MobileService = new MobileServiceClient(Core.Utils.Settings.ServerAddress("https://mobile-service.example/"), akey);

		private AuthData authenticationInfo;

		private static int retry;

		//#################################################
		#region Cloud Service Properties

		//---------------------------------------------
		public CloudSettings CloudSettings { set { cloudSettings = value; } }

		/// <summary>
		/// The user's cloud settings, with the subscription; none bought until they say so.
		/// </summary>
		public static CloudSettings Settings { get { return cloudSettings; } set { cloudSettings = value; } }

		//---------------------------------------------
		//code that gets called when the SessionList has been updated when it otherwise would not have, such as if we are using GeoBased filtering.
		public static event EventHandler SessionListUpdated;

		//---------------------------------------------
		//code that gets called when the player completes a flight and we push their rating and infringement data to the server.
		public event EventHandler FlightRatingUploaded;

		//General Cloud Settings

		private static PilotStats stats;
		public static PilotStats Stats { get { return stats; } set { stats = value; } }

		//---------------------------------------------
		//Holds the List of available Multiplayer Sessions

		private static SessionInfo[] sessions;
		public static SessionInfo[] Sessions { get { return sessions; } set { sessions = value; } }

		//---------------------------------------------
		//Holds information about whether the user is currently in a session which they have modified.

		private static bool isCurrentSessionUserModified = false;
		public static bool IsCurrentSessionUserModified { set { isCurrentSessionUserModified = value; } }

		//---------------------------------------------
		//Holds information about the current session.

		private static SessionInfo currentSession = null;
		public static SessionInfo CurrentSession { get { return currentSession; } set { currentSession = value; } }

		//---------------------------------------------
		//Holds information about available ATC Facilities

		public static ActiveATCFacility[] ActiveATCFacilities { get; private set; } = new ActiveATCFacility[0];

		/// <summary>
		/// Fetches the ATC facilities open now; none when the server cannot be reached.
		/// </summary>
		public static async Task RefreshActiveATCFacilities()
		{
			try
			{
				ActiveATCFacilities = await new ApiCall().GetActiveATCFacilities(new ActiveATCFacilitiesRequest());
			}
			catch (HttpRequestException)
			{
				ActiveATCFacilities = new ActiveATCFacility[0];
			}
		}
		private static WorldStatus worldStatus;
		public static WorldStatus WorldStatus { set { worldStatus = value; } }

		//---------------------------------------------------
		//used to share User Detail information.

		private static User userInfo = null;
		public static User UserInfo { get { return userInfo; } set { userInfo = value; } }

		private bool userDetailsRequestPending = false;

		private ReaderWriterLockSlim userDetailsLock = new ReaderWriterLockSlim ();

		#endregion

		#region Cloud Service Methods

		/// <summary>
		/// The program makes the one cloud service at start; it reads the saved sign-in.
		/// </summary>
		public InfiniteFlightCloudService ()
		{
			currentCloudService = this;
			Instance = this;
			LoadAuthentication();
			InitializeStandaloneIAP();
			if (authenticationInfo != null)
				LoadProducts();
		}

		public AuthData AuthenticationInfo { set { authenticationInfo = value; } }

		//---------------------------------------------
		//This code saves the user authentication information for future application launches

		public void SaveAuthentication ()
		{
			// Serialize token information
			using (var stream = OpenFile(TokenFilename, true))
			{
				Serializer.Serialize(stream, this.authenticationInfo);
			}
		}

		public void LoadAuthentication()
		{
			// Deserialize token information
			using (Stream stream = this.OpenFile(TokenFilename))
			{
				// A missing or empty file leaves authenticationInfo as it was, so a first launch
				// keeps whatever was set before.
				if (stream != null && stream.Length > 0)
				{
					// The fields hold only values written by the setters, so each ProtoMember tag
					// must stay fixed, or files saved earlier load into the wrong fields.
					AuthData info = Serializer.Deserialize<AuthData>(stream);
					if (info != null)
					{
						authenticationInfo = info;
					}
				}
			}
			IsAuthenticated = authenticationInfo != null;
			if (authenticationInfo != null)
			{
				MobileService.CurrentUser = new MobileServiceUser(authenticationInfo.UserID) { MobileServiceAuthenticationToken = authenticationInfo.Token };
				SessionManager.SessionKey = authenticationInfo.Token;
				LoadUserInfo().ContinueWith(t => t.Exception);
			}
		}

		/// <summary>
		/// Reads the signed-in user's account into UserInfo.
		/// </summary>
		public static async Task LoadUserInfo()
		{
			string id = currentCloudService.authenticationInfo.UserID;
			var users = await MobileService.GetTable<User>().Where(u => u.UserID == id).ToListAsync();
			UserInfo = users.FirstOrDefault();
		}

		/// <summary>
		/// Opens a file of the user's cloud data: for writing (made anew), or for reading (null
		/// when there is none).
		/// </summary>
		private Stream OpenFile(string name, bool write = false)
		{
			string path = Path.Combine(FileSystem.AppDataRoot, name);
			if (write)
				return File.Create(path);
			return File.Exists(path) ? File.OpenRead(path) : null;
		}

		private void DeleteCacheandCookies() {
			File.Delete(Path.Combine(FileSystem.AppDataRoot, TokenFilename));
		}

		public void LogoutMobileService ()
		{
			if ((InfiniteFlightCloudService.MobileService != null)) {
				InfiniteFlightCloudService.MobileService.Logout ();
			}
		}

		public override void LogOut() {
			DeleteCacheandCookies ();
			LogoutMobileService ();
			authenticationInfo = null;
			PurchasedItems = new List<Guid>();
			SaveProducts();
			IsAuthenticated = false;
			SessionManager.SessionKey = null;
			UserInfo = null;
		}

		/// <summary>
		/// The client of the signed-in user's live data; one of no user until a sign-in.
		/// </summary>
		public static AzureCloudClient Client { get; set; } = new AzureCloudClient("");

		/// <summary>
		/// Signs the user in to the service with the provider the user authenticated with.
		/// </summary>
		public static async Task<SignInResponse> SignIn(string provider)
		{
			JToken response = await MobileService.InvokeApiAsync("SignIn", HttpMethod.Post, new Dictionary<string, string> { { "provider", provider } });
			var signIn = response.ToObject<SignInResponse>();
			if (signIn.ResponseCode == (int)SignInResponseCode.Success)
			{
				// The sign-in is kept for the next start.
				currentCloudService.SaveAuthentication();
				currentCloudService.IsAuthenticated = true;
				SessionManager.SessionKey = currentCloudService.authenticationInfo.Token;
				await LoadUserInfo();
				// What the user owns is the service's to say.
				await currentCloudService.UpdateGameItems();
				currentCloudService.OnAuthenticationCompleted();
			}
			return signIn;
		}

		/// <summary>
		/// Makes the account of the user signed in with a provider, under displayName.
		/// </summary>
		public static Task Register(string displayName)
		{
			return MobileService.GetTable<User>().InsertAsync(new User { UserID = currentCloudService.authenticationInfo.UserID, DisplayName = displayName });
		}

		public static void SignOut()
		{
			currentCloudService.LogOut();
		}

		/// <summary>
		/// Whether the provider's user may make an account; a CanRegisterResponse.
		/// </summary>
		public static async Task<CanRegisterResult> CanRegister(string provider, string userId)
		{
			JToken response = await MobileService.InvokeApiAsync("CanRegister", HttpMethod.Get, new Dictionary<string, string> { { "provider", provider }, { "userId", userId } });
			return response.ToObject<CanRegisterResult>();
		}

		/// <summary>
		/// The state of the service's systems for the user.
		/// </summary>
		public static async Task<SystemState> GetState(string userId)
		{
			JToken response = await MobileService.InvokeApiAsync("GetState", HttpMethod.Get, new Dictionary<string, string> { { "userId", userId } });
			return response == null ? null : response.ToObject<SystemState>();
		}

		/// <summary>
		/// Asks the service whether it is up and which version it still serves; while it is down
		/// for maintenance, or this program is older, the program stays stand-alone and the
		/// state's Message says why. With no answer nothing changes.
		/// </summary>
		public static async Task CheckSystemState()
		{
			try
			{
				SystemState state = await new ApiCall().GetSystemState();
				if (state == null)
					return;
				bool outdated = state.MinVersion != null && Version.Parse(Helpers.GetVersion()) < Version.Parse(state.MinVersion);
				if (state.IsAvailable && outdated)
					state.Message = Strings.NewVersionRequired;
				else if (!state.IsAvailable && state.Message == null)
					state.Message = Strings.ServerMaintenance;
				Settings.WebserviceStatus = state;
				Settings.MinVersion = state.MinVersion;
				Instance.IsServerDownForMaintenance = !state.IsAvailable || outdated;
			}
			catch (Exception ex)
			{
				DebugUtil.WriteLine(DebugFlags.Cloud, "InfiniteFlightCloudService:CheckSystemState - " + ex.Message);
			}
		}

		/// <summary>
		/// The service's global configuration, asked for anew at each read.
		/// </summary>
		public static Task<GlobalConfiguration> GlobalConfig
		{
			get { return GetGlobalConfig(); }
		}

		static async Task<GlobalConfiguration> GetGlobalConfig()
		{
			try
			{
				JToken response = await MobileService.InvokeApiAsync("GetGlobalConfiguration", HttpMethod.Get, null);
				return response.ToObject<GlobalConfiguration>();
			}
			catch (Exception ex)
			{
				// Without the service there is no configuration to go by.
				DebugUtil.WriteLine(DebugFlags.Cloud, "InfiniteFlightCloudService:GetGlobalConfig - " + ex.Message);
				return new GlobalConfiguration();
			}
		}

		/// <summary>
		/// Sends the user's Settings to the service.
		/// </summary>
		public static Task UpdateSettings(string userId)
		{
			return MobileService.InvokeApiAsync("UpdateSettings", JToken.FromObject(Settings), HttpMethod.Post, new Dictionary<string, string> { { "userId", userId } });
		}



		//---------------------------------------------
		//rankings and leaderboards: the answer, or its failure, comes as the service's events.

		public override async void GetFlightRanking(TimeScope scope, int maxCount)
		{
			OnFlightRankingRetrieved(await Request<GetFlightRankingResponse>("GetFlightRanking", new GetFlightRankingRequest { TimeScope = scope, MaxCount = maxCount }));
		}

		public override async void GetUserFlightRanking(TimeScope scope)
		{
			OnUserFlightRankingRetrieved(await Request<GetUserFlightRankingResponse>("GetUserFlightRanking", new GetUserFlightRankingRequest { TimeScope = scope }));
		}

		public override async void GetScores(Guid leaderboardID, TimeScope scope)
		{
			var response = await Request<GetLeaderboardScoresResponse>("GetLeaderboardScores", new GetLeaderboardScoresRequest { LeaderboardID = leaderboardID, TimeScope = scope });
			OnScoresRetrieved(response == null ? null : response.Items);
		}

		public override async void SubmitScore(Guid leaderboardID, double score)
		{
			OnScoreSubmitted(await Request<UploadScoreResponse>("UploadScore", new UploadScoreRequest { LeaderboardID = leaderboardID, Value1 = score }));
		}

		/// <summary>
		/// Posts a request to the service's API of that name; null when there is no answer.
		/// </summary>
		static async Task<T> Request<T>(string api, RequestBase request) where T : class
		{
			try
			{
				JToken response = await MobileService.InvokeApiAsync(api, JToken.FromObject(request), HttpMethod.Post, null);
				return response == null ? null : response.ToObject<T>();
			}
			catch (Exception ex)
			{
				DebugUtil.WriteLine(DebugFlags.Cloud, "InfiniteFlightCloudService:" + api + " - " + ex.Message);
				return null;
			}
		}

		//---------------------------------------------
		//updates a user with who they are, and  who they are signed in as.

		internal override async void UpdateDisplayName(string username)
		{
			var table = InfiniteFlightCloudService.MobileService.GetTable<User>();

			var users = await table.Where(u => u.UserID == this.authenticationInfo.UserID).ToListAsync();

			// Single throws unless exactly one user row matches; since the method is async void,
			// that exception cannot be caught by the caller.
			var user = users.Single();
			user.DisplayName = username;

			await table.UpdateAsync (user);
		}

		internal async Task UpdateCallSign (string callSign)
		{
			var table = InfiniteFlightCloudService.MobileService.GetTable<User> ();

			var users = await table.Where (u => u.UserID == authenticationInfo.UserID).ToListAsync ();

			var user = users.Single ();

			user.CallSign = callSign;

			await table.UpdateAsync (user);
		}


		//---------------------------------------------
		//marks whether this user signed in manually.

		public bool IsManualSignIn { set { manualSignIn = value; } }


		private void UpdateSessionList(SessionInfo[] sessions)
		{			
			if(currentSession != null)
			{
				// if we are in a session
				if(sessions.Any(s => s.ID == currentSession.ID))
				{
					//the session is still around
					SelectOpenSession();
				} else {
					//the session has gone, left the session
					Session.MultiplayerSessionID = Guid.Empty;
					Session.MultiplayerServer = Guid.Empty;
					Session.MultiplayerServerPassword = string.Empty;
					Session.UserIDs = null;
					Session.ModifiedServers = false;
					Session.CurrentMultiplayerMaximumUsers = 0;
					Session.UserID = string.Empty;
				}
			}
			// The new list is stored after the current-session check; the check itself uses the
			// list passed in, not the stored one.
			InfiniteFlightCloudService.Sessions = sessions;
			// Copying to a local is not done, so a handler removed on another thread between the
			// check and the call could leave a null delegate.
			if(SessionListUpdated != null) 
				SessionListUpdated(this,new EventArgs());
		}

		/// <summary>
		/// Asks the server for the sessions open now; SessionListUpdated follows.
		/// </summary>
		public static async void RefreshSessionList()
		{
			SessionInfo[] list = null;
			try
			{
				list = await new ApiCall().GetSessionKey(new SessionsRequest());
			}
			catch (System.Net.Http.HttpRequestException)
			{
			}
			currentCloudService.UpdateSessionList(list ?? new SessionInfo[0]);
		}

		/// <summary>
		/// The ranking of the type over the time scope, as the server has it.
		/// </summary>
		public static Task<RankingResult[]> GetRankingAsync(RankingType type, TimeScope scope)
		{
			return new ApiCall().GetGlobalRanking(type, scope);
		}

		internal static void SelectOpenSession() {
			Session.MultiplayerSessionID = currentSession.ID;
			Session.MultiplayerServer = currentSession.ServerID;
			// The password comes from userInfo, not the session, so userInfo must be set before
			// this runs or it throws on null.
			Session.MultiplayerServerPassword = userInfo.Password;
			Session.UserIDs = currentSession.Users;
			Session.ModifiedServers = isCurrentSessionUserModified;
		}

        public static UserDetails UserDetails { set { userDetails = value; } }
		public static ATCSettings ATCSettings { set { atcSettings = value; } }
		public static bool Ghosted { set { ghosted = value; } }
		public FlightPlanInfo[] CurrentFlightPlans { set { myCurrentFlightPlans = value; } }
		public static PlayMode PlayMode { set { playMode = value; } }


		internal void Update (float p) {}

		/// <summary>
		/// Keeps the rating of the user's last flight: its value, violations and ratios.
		/// </summary>
		internal void SetCurrentUserRating (double value, int violations, float penaltyRatio, float bonusRatio, float finalRatio)
		{
			currentUserRating = new FlightRating { Value = value, ViolationCount = violations, PenaltyRatio = penaltyRatio, BonusRatio = bonusRatio, FinalRatio = finalRatio };
		}

		/// <summary>
		/// Tells the user what came of a cloud request: a message with a title is shown.
		/// </summary>
		private void RaiseCloudNotification (object sender, NSString title, NSString message, CloudMessageType type)
		{
			if (title != null && title.ToString().Length > 0)
				MessageBox.Show (message.ToString (), title.ToString ());
		}

		/// <summary>
		/// Tells the store the transaction is dealt with.
		/// </summary>
		private void FinishTransaction (SKPaymentTransaction transaction)
		{
			SKPaymentQueue.DefaultQueue.FinishTransaction (transaction);
		}

		#endregion

		#region Region - IAP

		/// <summary>
		/// Starts the store's purchase manager once for the program; what it reports goes to the
		/// cloud service of the moment.
		/// </summary>
		public override void InitializeStandaloneIAP() {
			if (PurchaseManager.CurrentManager != null)
				return;
			var manager = new InAppPurchaseManagerIOS();
			manager.ProductsPurchaseComplete += (s, e) => currentCloudService.OnGameItemPurchaseCompleted(e.ID);
			manager.TransactionFailed += (s, e) => currentCloudService.OnGameItemPurchaseFailed(null, e.Message);
			manager.ProductRestoreComplete += (s, e) => currentCloudService.ProductRestoreComplete(s, e);
			manager.ProductsSychronizationComplete += (s, e) => currentCloudService.ProductsSynchronizationComplete(s, e);
			PurchaseManager.CurrentManager = manager;
			manager.SynchronizeProducts(Model.MyContentManager.InAppPurchaseProductNames.Select(Model.MyContentManager.GetLocalIDFromOfficialName));
		}

		//---------------------------------------------
		//gets the product identifiers that the server wants to expose... all of them

		private async void SynchronizeProductsFromStore() {
			DebugUtil.WriteLine (DebugFlags.Network, "SynchronizeProductsFromStore ()");
            var sessionID = Guid.Empty;

			ResponseMessage response = new ResponseMessage();

			try
			{
				if (authenticationInfo != null)
				{
					var filterResponse = await MobileService.InvokeApiAsync("GetSessionID", HttpMethod.Get, null);
					if (filterResponse != null)
					{
						response = ResponseMessage.Extract<ResponseMessage>(filterResponse);
						if (response != null)
						{

							// The session Guid is parsed from the same Message that is later read
							// as the product list below; a parse failure here is logged and the
							// Guid stays empty.
							sessionID = new Guid(response.Message);
						}
					}
				}
			}
			catch (Exception ex)
			{
				myEventLog.LogEvent(TraceLevel.Error, "SynchronizeProductsFromStore", "Exception occurred: " + ex.ToString());
				DebugUtil.WriteLine(DebugFlags.Cloud, "InfiniteFlightCloudService:SynchronizeProductsFromStore - Couldn't sync: " + ex.Message);
			}
			try
			{
				var productNames = new List<string>();

			    var purchaseManager = new StorePurchaseManager(MobileService, _provider, sessionID);
				// If the first request failed, response is still the empty ResponseMessage created
				// above, so this test decides whether the product list is read.
				if (response != null && response.Message != null)
				{
					foreach (KeyValuePair<int, string> entry in Product.Deserialize(response.Message))
					{
						productNames.Add(entry.Value);
					}

					//save these to configuration as well, just in case.
					StoreManager.SaveIdentifiers(productNames.ToArray());

					productMap = purchaseManager.GetProductMap(productNames.ToArray());

					if (productMap != null && productMap.Keys.Count > 0)
					{
						StoreManager.SavePriceArray(productMap);
					}
				}
			}
			catch (Exception ex)
			{
				myEventLog.LogEvent(TraceLevel.Error, "SynchronizeProductsFromStore", "Exception occurred: " + ex.ToString());
				DebugUtil.WriteLine(DebugFlags.Cloud, "InfiniteFlightCloudService:SynchronizeProductsFromStore - Couldn't convert: " + ex.Message);
			}
		}

		//---------------------------------------------
		//when syncing has been completed, this vestigial code is passed on in CloudService nothing much should go here for this service

		internal void ProductsSynchronizationComplete(object sender, EventArgs e)
		{
			base.ProductsSynchronizationComplete ();
		}

		//---------------------------------------------
		//handles transaction restoration events, most notably when a user is signing into a new device and has a bunch
		//of previous purchases to restore

		private void ProductRestoreComplete (object sender, RestoreTransactionEventArgs args)
		{
			try {
			var transaction = args.Transaction;

			DebugUtil.WriteLine (DebugFlags.Lifecycle | DebugFlags.Network, "Product restore completed: {0}/{1} ({2})",
				transaction.Payment.ProductIdentifier,
				transaction.TransactionIdentifier,
				transaction.TransactionDate);

            var purchaseManager = new StorePurchaseManager(MobileService, _provider, Guid.Empty);
			productMap = purchaseManager.GetProductMap (productIdentifiers);
			if (productMap != null && productMap.Keys.Count > 0) {
				StoreManager.SavePriceArray(productMap);
			}
			// The continuation runs on the captured synchronization context, so UpdateGameItems
			// starts on the calling thread once the server confirms.
			purchaseManager.ConfirmTransaction (transaction).ContinueWith ((resultTask) => {
				if (resultTask.IsFaulted) {
					DebugUtil.WriteLine(DebugFlags.Cloud, "PurchaseGameItem:FinishTransaction exception: " + resultTask.Exception.Message);
					return;
				}

				// Refresh ownerships.
				UpdateGameItems();
			}, TaskScheduler.FromCurrentSynchronizationContext());

			// FinishTransaction is called right away, without waiting for ConfirmTransaction, so
			// the store transaction closes even if server confirmation later fails.
			FinishTransaction(transaction);
			} catch(Exception ex) {
				DebugUtil.WriteLine(DebugFlags.Cloud, "PurchaseGameItem:FinishTransaction exception: " + ex.Message);
			}
		}

		//---------------------------------------------
		//gets purchased items from the server

		internal async Task UpdateGameItems()
		{
			try
			{
				if (authenticationInfo != null)
				{
					var response = await MobileService.InvokeApiAsync("GetSessionID", HttpMethod.Get, null);
					if (response != null)
					{
						var response2 = ResponseMessage.Extract<ResponseMessage>(response);

						if (response2 != null)
						{
							var userInventory = await InfiniteFlightCloudService.MobileService.InvokeApiAsync("GetUserInventory", HttpMethod.Get, null);
							if (userInventory != null)
							{

								var inventory = ResponseMessage.Extract<ResponseMessage>(userInventory);

								if (inventory != null)
								{
									var outs = Extensions.Deserialize<GameItem[]>(inventory.Message);
									// The set is cleared only after a successful reply, so a
									// failed request keeps the last known ownerships.
									ownedGameItems.Clear(); //recreate this fresh every time we get it from the cloud.
									// Consumable items are left out, so only permanent items count
									// as owned.
									foreach (var item in outs.Where(i => !i.IsConsumable))
									{
										ownedGameItems.Add(item.ProductID);
									}
									PurchasedItems = new List<Guid>(ownedGameItems);
									SaveProducts();
								}
							}
						}
					}
				}
			}
			catch (Exception gEx)
			{
				DebugUtil.WriteLine(DebugFlags.Cloud, "InfiniteFlightCloudService:UpdateGameItems - exception: " + gEx.Message);
			}
		}

		//---------------------------------------------
		//buys a game item on the server, which is also a purchase from the app store
		//called by product table to check to see if we already have a product if available

		public override void PurchaseGameItem(Guid gameItemID)
		{
			//#####################################
            DebugUtil.WriteLine(DebugFlags.Lifecycle, "Product availability determined: " + gameItemID);
			OnGameItemPurchaseStarted (gameItemID);
			// Retrieve real product from server based on GameItem GUID.
			bool validateOnServer = false;

			DebugUtil.WriteLine (DebugFlags.Network, "PurchaseGameItem ()");
			// Every product identifier in the map is parsed as a Guid; one identifier that is not
			// in Guid form makes this throw before any purchase starts.
			var gameItems = productMap.Where (p => new Guid (p.Value.Value.ProductIdentifier) == gameItemID).Select (p => p.Value.Value).ToArray ();

			// SingleOrDefault throws if two products map to the same Guid, and returns null when
			// none match, which leaves validateOnServer false.
			var gameItem = gameItems.SingleOrDefault ();
			if (gameItem != null) {
				// Perform the purchase. Will fail if transaction already succeeded.
				productIDBeingPurchased = gameItemID.ToString ();

				validateOnServer = StoreManager.ValidateItem (gameItem);

			}

			if (validateOnServer)
			{
				// Both branches end up in ProcessAppStorePurchase; this one only adds a catch that
				// logs any exception instead of letting it escape.
				ValidatePurchase (gameItem, gameItemID);
			}
			else
			{
				// Process a non-server-validated purchase.
				ProcessAppStorePurchase(gameItemID);
			}
		}

		private void ProcessAppStorePurchase (Guid gameItemID)
		{
            // Unlike PurchaseGameItem, this looks the product up by key; a product the store has not
            // listed is still paid for by its identifier, and the store answers for it.
            var identifier = productMap.TryGet(gameItemID.ToString())?.Get("ProductIdentifier");
            DebugUtil.WriteLine (DebugFlags.Cloud, "InfiniteFlightCloudService:ProcessAppStorePurchase: Identifier: " + identifier);

            var purchaseManager = new StorePurchaseManager(MobileService, _provider, Guid.Empty);
			//---------------------------------------------------
			//handles a purchase event from Apple while a user is in game
			//~~~~~~~

			purchaseManager.PurchaseSucceeded += (s, purchaseEventArgs) => {
                var transaction = purchaseEventArgs.Transaction;

                
                // Now that a purchase succeeded, send entire receipt to the server.
                PurchaseGameItemInternal (gameItemID, transaction.GetReceipt ());
            };

			//---------------------------------------------------
			//handles a failed purchase event from Apple while a user is in game
			//~~~~~~~
			purchaseManager.PurchaseFailed += (s, purchaseEventArgs) => {

				DebugUtil.WriteLine (DebugFlags.Network, "Product purchase failed or was cancelled: " + purchaseEventArgs.Message);

				NSString alertTitle = new NSString ();
				NSString alertMessage = new NSString ();
                // TryGet is used here because a failure may arrive after productIDBeingPurchased
                // was cleared or points to an item missing from the map.
                var ident = productMap.TryGet(productIDBeingPurchased);

                if (ident != null) {

                    if (ident.Get("Coins") != null)
                    {
                        int coins = Convert.ToInt32(ident.Get("Coins").ToString());

                        alertTitle = new NSString("" + coins + " Game Coins");
                        alertMessage = new NSString("There was a problem processing this purchase. No Coins were added.");
                    }
					// When an item carries both Coins and Credits, this second check runs last, so
					// the credits title and message win.
					if (ident.Get("Credits") != null)
					{
						int credits = Convert.ToInt32(ident.Get("Credits").ToString());

						// "N0" adds thousands separators and no decimals, so 12500 shows as
						// "12,500 Credits" in the current culture.
						alertTitle = new NSString(credits.ToString ("N0") + " Credits");
						alertMessage = new NSString("A problem occurred. No credits were added.");
					}
                }

				RaiseCloudNotification(this, alertTitle, alertMessage, CloudMessageType.PurchaseGameItemFailed);
				OnGameItemPurchaseFailed (null, purchaseEventArgs.Message);

                //#################################################
                //set the id being purchased back to empty, so they can resume normal activity.
                productIDBeingPurchased = string.Empty;
			};


			purchaseManager.PurchaseGameItem (gameItemID);
		}

		private void ValidatePurchase(SKProduct item, Guid gameItemID)
		{
            try {
				ProcessAppStorePurchase(gameItemID);
            }
            catch (Exception ex)
            {
                DebugUtil.WriteLine(DebugFlags.Cloud, "InfiniteFlightCloudService:ValidatePurchase - Exception: " + ex.Message);
            }
		}

		//---------------------------------------------
		//handles unlocking consumable purchases when they have failed originally

		public override void UnlockPurchase(Guid gameItemID)
		{
			//first get the receipt for this IAP, for right now, everything is committed to the server, so we can unlock the item.
			//when receipts are removed from the device, this will need to change.
			DebugUtil.WriteLine (DebugFlags.Network, "Unlock GameItem ()");
			// A Guid string has no backslashes, so this Replace changes nothing for any value
			// passed in.
			var fixId = gameItemID.ToString().Replace(@"\", "");
            DebugUtil.WriteLine(DebugFlags.Purchase, "fixId ()" + fixId);
            // This prefix plus the lower-case Guid must match the key the receipt was saved under,
            // or DataForKey finds nothing.
            fixId = "com.flyinfinite.bars.consumables." + fixId.ToLowerInvariant();
			var obj = NSUserDefaults.StandardUserDefaults;
			//if we change this key name, we need to change it in the storemanagerinapppurchase code too
			var receipt =  Convert.ToBase64String(obj.DataForKey("receipt." + fixId).ToArray());
            DebugUtil.WriteLine(DebugFlags.Purchase, "receipt ()" + receipt);
            PurchaseGameItemInternal (gameItemID, receipt);

		}

		#endregion

		#region Get and Purchase Game Items

		private async void PurchaseGameItemInternal(Guid gameItemID, string storeReceipt)
		{
			try
			{
				try
				{
					if (authenticationInfo != null)
					{
						var result = await MobileService.InvokeApiAsync("GetSessionID", HttpMethod.Get, null);

						if (result != null)
						{
							var result2 = ResponseMessage.Extract<ResponseMessage>(result);

							if (result2 != null)
							{
								// The session endpoint's Message must hold a Guid string; anything
								// else throws here and is caught by the inner handler, so no
								// purchase is sent.
								var sessionid = new Guid(result2.Message);

							    var purchaseManager = new StorePurchaseManager(MobileService, _provider, sessionid);
								// The manager first builds the purchase from the store receipt,
								// and only then is it posted to the PurchaseItem endpoint.
								var purchase = await purchaseManager.Purchase(gameItemID, storeReceipt);
                               

								var purchaseResult = await InfiniteFlightCloudService.MobileService.InvokeApiAsync("PurchaseItem", JToken.FromObject(purchase), HttpMethod.Post, null);

								if (purchaseResult != null)
								{
									var result3 = ResponseMessage.Extract<ResponseMessage>(purchaseResult);

									if (result3 != null)
									{
										var purchaseResponse = Extensions.Deserialize<PurchaseResponse>(result3.Message);

										if (purchaseResponse != null)
										{
                                        if(purchaseResponse.PurchaseResult == PurchaseResponse.ResultCode.ValidationSucceeded)
                                        {
                                            RaiseCloudNotification(this, null, null, CloudMessageType.PurchaseGameItem);
                                        }
                                        else {
                                            // Any result other than ValidationSucceeded counts as
                                            // a failure; only IncompleteProfile gets its own
                                            // message.
                                            if(purchaseResponse.PurchaseResult == PurchaseResponse.ResultCode.IncompleteProfile)
                                            {
                                                var alertTitle = new NSString("Purchase Failed");

												var alertMessage = new NSString("You do not meet the requirements to use this item. Please view the help center for more information.");
                                            
												RaiseCloudNotification(this, alertTitle, alertMessage, CloudMessageType.PurchaseGameItemFailed);

                                            }
                                            else {
                                                var alertTitle = new NSString("Purchase Failed");

												var alertMessage = new NSString("We tried to credit your account the subscription you've just purchased, but there was a problem.");
                                            
												RaiseCloudNotification(this, alertTitle, alertMessage, CloudMessageType.PurchaseGameItemFailed);

                                            }
                                        }
										}
									}
								}
							}
						}
					}
				}
				catch (Exception purchaseEx)
				{
					DebugUtil.WriteLine(DebugFlags.Cloud, "PurchaseGameItem:ApplyChanges purchase exception: " + purchaseEx.Message);
				}

				//---------------------------------------------
				//check for any game Item upgrades, the ones we bought, or just any unlocks 
				await UpdateGameItems();

				// The item is bought once the service counts it among the user's items.
				if (ownedGameItems.Contains(gameItemID))
					OnGameItemPurchaseCompleted(gameItemID);
				else
					OnGameItemPurchaseFailed(null, null);

				//update the plug-ins in case they got upgrades from buying something
				Alvatec.InfiniteRunway.Plugins.UpdatePlugins();
			}
			catch (Exception ex)
			{
                DebugUtil.WriteLine(DebugFlags.Cloud, "PurchaseGameItem:ApplyChanges exception: " + ex.Message);
			}
		}
		#endregion
		#region Fields
		private static CloudSettings cloudSettings = new CloudSettings();
		private static InfiniteFlightCloudService currentCloudService;
		private static double rating;
		private static int violationCount;
		private FlightRating currentUserRating;
		private ProductMap productMap = new ProductMap();
		private string productIDBeingPurchased = string.Empty;
		private List<Guid> ownedGameItems = new List<Guid>();
		private EventLog myEventLog = new EventLog();
		private string[] productIdentifiers { get { return StoreManager.Identifiers; } }
		private AuthProvider _provider { get { return authenticationInfo != null ? authenticationInfo.Provider : default(AuthProvider); } }
		private bool manualSignIn;
		private static PlayMode playMode;
		private static UserDetails userDetails;
		private static ATCSettings atcSettings;
		private static bool ghosted;
		private FlightPlanInfo[] myCurrentFlightPlans;
		#endregion

        #region Static Methods

		private static void InfiniteFlightCloudBase_SessionListUpdated(object sender, EventArgs e)
		{
			currentCloudService.UpdateSessionList (sessions);
		}

		private static void InfiniteFlightCloudBase_FlightRatingUploaded(object sender, EventArgs e)
		{
			currentCloudService.SetCurrentUserRating (rating, violationCount, 0, 0, violationCount);
		}
		#endregion

		#endregion
		public class CanRegisterResult
		{
			private bool result;
			public bool CanRegister { set { result = value; } }
			public CanRegisterResponse ResultCode { get; set; }
		}
		public enum CanRegisterResponse
		{
			CanRegister,
			ServerFull,
			Error,
			AlreadyRegistered,
			InvalidName,
		}
	}
}
