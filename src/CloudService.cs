using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using InfiniteFlight;
using InfiniteFlight.DataTypes;
using InfiniteFlight.GameObjects;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using ProtoBuf;
using Alvatec.InfiniteRunway.Cloud;
namespace Alvatec.InfiniteRunway
{
  /// <summary>
  /// This class encapsulate all services that are feeded by the cloud
  /// </summary>
  public class CloudService
  {
    /// <summary>
    /// This list contains items by which items have been purchased so that
    /// consumable items can be locked when a purchase occurs.
    /// </summary>
    public List<Guid> PurchasedItems
    {
      get
      {
        return purchasedItems;
      }
      set

      {
        purchasedItems = value;
      }
    }
    /// <summary>
    /// list of game items
    /// </summary>
    public GameItem[] GameItems
    {
      set
      {
        // The array is stored by reference, so later changes the caller makes to its elements are
        // seen through this field.
        gameItems = value;
      }
    }

    /// <summary>
    /// This is set by the payment engine on the specific platform. It indicates if the
    /// user is allowed to make payments (purchases)
    /// </summary>
    public bool CanMakePayments
    {
      // The assigned value is discarded; nothing in this class records whether payments are
      // allowed.
      set
      {
      }
    }

    /// <summary>
    /// Indicates that the IAP system is ready to go.
    /// </summary>
    public bool IsIAPSystemReady
    {
      // The assigned value is discarded, so readiness of the IAP system is not retained here.
      set
      {
      }
    }

    /// <summary>
    /// The server (Microsoft Azure MAS) is our backend server. We handle
    /// subscription, authentication and other server related service on this
    /// server.
    /// </summary>
    public bool IsServerDownForMaintenance
    {
      get
      {
        return isServerDownForMaintenance;
      }
      set
      {
        isServerDownForMaintenance = value;
      }
    }

    /// <summary>
    /// There has been a request to get products. This is the confirmation that the
    /// request has been made. Any other request being made should be queued up until
    /// this response is received.
    /// </summary>
    public bool IsProductRequestPending
    {
      // The assigned value is discarded, so no pending-request flag is held here to queue later
      // requests against.
      set
      {

      }

    }

    #region Events

    /// <summary>
    /// This event is raised when authentication has been completed.
    /// </summary>
    public event EventHandler AuthenticationCompleted
    {
      add
      {
        authenticationCompleted += value;
      }

      remove
      {
        authenticationCompleted -= value;
      }
    }

    EventHandler authenticationCompleted = IgnoreAuthenticationCompleted;

    /// <summary>
    /// This event is raised when authentication failed for an unexpected reason
    /// </summary>
    public event EventHandler<AuthenticationEventArgs> AuthenticationFailed
    {
      add
      {
      }

      remove
      {
      }
    }

    /// <summary>
    /// Raised after a user account is created; like the other events, handlers passed to add are
    /// not kept.
    /// </summary>
    public event EventHandler UserCreationCompleted
    {
      add
      {
      }

      remove
      {
      }
    }

    /// <summary>
    /// Carries the failure reason in AuthenticationEventArgs; handlers passed to add are not kept.
    /// </summary>
    public event EventHandler<AuthenticationEventArgs> UserCreationFailed
    {
      add
      {
      }

      remove
      {
      }
    }

    /// <summary>
    /// This event is raised when a score has been submitted and accepted
    /// by the server.
    /// </summary>
    public event EventHandler<ScoreSubmissionEventArgs> ScoreSubmittedSuccessfully
    {
      add
      {
        scoreSubmittedSuccessfully += value;
      }

      remove
      {
        scoreSubmittedSuccessfully -= value;
      }
    }


    /// <summary>
    /// This event is raised when a score submission has failed.
    /// </summary>
    public event EventHandler<ScoreSubmissionEventArgs> ScoreSubmissionFailed
    {
      add
      {
        scoreSubmissionFailed += value;
      }

      remove
      {
        scoreSubmissionFailed -= value;
      }
    }

    /// <summary>
    /// This vent is raised when an award has been submitted successfully to the server.
    /// </summary>
    public event EventHandler AwardSubmittedSuccessfully
    {
      add
      {
        
      }

      remove
      {

      }
    }

    /// <summary>
    /// This event is raised when the submission of an award has failed.
    /// </summary>
    public event EventHandler AwardSubmissionFailed
    {
      add
      {
        
      }

      remove
      {

      }
    }

    /// <summary>
    /// This event is raised when the scores have been successfully retrieved from
    /// the server. The retrieved information can be obtained with the arguments that
    /// are passed. The actual scores can be accessed by the 
    /// ScoreRetrievedEventArg.RetrievedScores property.
    /// </summary>
    public event EventHandler<ScoresRetrievedEventArgs>
      ScoresRetrievedSuccessfully
    {
      add
      {
        scoresRetrievedSuccessfully += value;
      }

      remove
      {
        scoresRetrievedSuccessfully -= value;
      }
    }

    /// <summary>
    /// This event is raised when the scores retrieval has failed. No result can be obtained.
    /// </summary>
    public event EventHandler ScoresRetrievalFailed
    {
      add
      {
        scoresRetrievalFailed += value;
      }

      remove
      {
        scoresRetrievalFailed -= value;
      }
    }

    /// <summary>
    /// This event is raised when the user score has been successfully retrieved from
    /// the server. The retrieved information can be obtained with the arguments that
    /// are passed. The actual score can be accessed by the 
    /// ScoreRetrievedEventArg.RetrievedScore property.
    /// </summary>
    public event EventHandler<ScoreRetrievedEventArgs>
      UserScoreRetrievedSuccessfully
    {
      add
      {

      }

      remove
      {

      }
    }

    /// <summary>
    /// This event is raised when the user score retrieval has failed. No user score can be obtained.
    /// </summary>
    public event EventHandler UserScoreRetrievalFailed
    {
      add
      {

      }

      remove
      {

      }
    }

    /// <summary>
    /// This event is raised when the flight sims ranking has been successfully retrieved from
    /// the server. The retrieved information can be obtained with the arguments that
    /// are passed. The actual scores can be accessed by the 
    /// ScoreRetrievedEventArg.RetrievedScores property.
    /// </summary>
    public event EventHandler<FlightRankingRetrievedEventArgs>
      FlightRankingRetrievedSuccessfully
    {
      add
      {
        flightRankingRetrievedSuccessfully += value;
      }

      remove
      {
        flightRankingRetrievedSuccessfully -= value;
      }
    }

    /// <summary>
    /// This event is raised when the flight sims ranking retrieval has failed. No result can be obtained.
    /// </summary>
    public event EventHandler FlightRankingRetrievalFailed
    {
      add
      {
        flightRankingRetrievalFailed += value;
      }

      remove
      {
        flightRankingRetrievalFailed -= value;
      }
    }

    /// <summary>
    /// This event is raised when the user flight sims ranking has been successfully retrieved from
    /// the server. The retrieved information can be obtained with the arguments that
    /// are passed. The actual value can be accessed by the 
    /// UserFlightRankingRetrievedEventArg.Ranking property.
    /// </summary>
    public event EventHandler<UserFlightRankingRetrievedEventArgs>
      UserFlightRankingRetrievedSuccessfully
    {
      add
      {
        userFlightRankingRetrievedSuccessfully += value;
      }

      remove
      {
        userFlightRankingRetrievedSuccessfully -= value;
      }
    }

    /// <summary>
    /// This event is raised when the user flight sims ranking retrieval has failed. No value can be obtained.
    /// </summary>
    public event EventHandler UserFlightRankingRetrievalFailed
    {
      add
      {
        userFlightRankingRetrievalFailed += value;
      }

      remove
      {
        userFlightRankingRetrievalFailed -= value;
      }
    }

    /// <summary>
    /// This event is raised when the user has uploaded their flight sims flight successfully. 
    /// The value of the flight id is in the 
    /// FlightUploadedEventArg.id property.
    /// </summary>
    public static event EventHandler<FlightUploadedEventArgs> FlightUploadedSuccessfully
    {
      add
      {
        flightUploadedSuccessfully += value;
      }

      remove
      {
        flightUploadedSuccessfully -= value;
      }
    }

    static EventHandler<FlightUploadedEventArgs> flightUploadedSuccessfully = IgnoreFlightUploadedSuccessfully;

    /// <summary>
    /// This event is raised when the user flight sims flight upload has failed. No value can be obtained.
    /// </summary>
    public event EventHandler<FlightUploadedEventArgs> FlightUploadFailed
    {
      add
      {

      }

      remove
      {

      }
    }





    /// <summary>
    /// This event is raised when a coin pack purchase has completed successfully.
    /// </summary>
    public event EventHandler CoinPackPurchaseCompleted
    {
      add
      {

      }

      remove
      {

      }
    }

    /// <summary>
    /// This event is raised when a coin pack purchase has failed.
    /// </summary>
    public event EventHandler<CoinPackPurchaseEventArgs> CoinPackPurchaseFailed
    {
      add
      {

      }

      remove
      {

      }
    }

    /// <summary>
    /// Game item 
    /// </summary>
    public event EventHandler<GameItemPurchaseEventArgs> GameItemPurchaseStarted
    {
      add
      {
        gameItemPurchaseStarted += value;
      }

      remove
      {
        gameItemPurchaseStarted -= value;
      }
    }

    /// <summary>
    /// This event is raised when a game item purchase has completed successfully.
    /// </summary>
    public event EventHandler<GameItemPurchaseEventArgs> GameItemPurchaseCompleted
    {
      add
      {
        gameItemPurchaseCompleted += value;
      }

      remove
      {
        gameItemPurchaseCompleted -= value;
      }
    }

    /// <summary>
    /// This event is raised when a game item purchase has failed.
    /// </summary>
    public event EventHandler<GameItemPurchaseEventArgs> GameItemPurchaseFailed
    {
      add
      {
        gameItemPurchaseFailed += value;
      }

      remove
      {
        gameItemPurchaseFailed -= value;
      }
    }

    /// <summary>
    /// UsernameChangeStarted is raised before the username change is attempted, so a progress display
    /// message can be attempted.
    /// </summary>
    public event EventHandler UsernameChangeStarted
    {
      add
      {
      }

      remove
      {
      }
    }

    /// <summary>
    /// Raise the event that the username has changed successfully
    /// </summary>
    public event EventHandler UsernameChangedSuccessfully
    {
      add
      {
      }

      remove
      {
      }
    }
    /// <summary>
    /// Raise the event that the username change has failed, due to a communication error,
    /// server error or because it is already taken.
    /// </summary>
    public event EventHandler<UsernameChangedEventArgs> UsernameChangedFailed
    {
      add
      {
      }

      remove
      {
      }
    }

    #endregion Events

    #region Properties


    /// <summary>
    /// The IsAuthenticated property indicates if the user is authenticated
    /// to the cloud service. Being authenticated means that the login was
    /// completed successfully with a username and a password. Login successful
    /// with other methods, such as Single Sign In (SSI) process will not result
    /// in IsAuthenticated being set to true.
    /// </summary>
    public bool IsAuthenticated
    {
      set
      {
        UserState.IsAuthenticated = value;
      }
    }

    /// <summary>
    /// Whether the user of this device is signed in: not until a sign-in or a saved one says so.
    /// </summary>
    public static UserState UserState { get; } = new UserState();

    /// <summary>
    /// The cloud service the program made; null until it is made.
    /// </summary>
    public static CloudService Instance { get; protected set; }

    /// <summary>
    /// A user may have no access to the internet by any means.
    /// The device may have no internet access at all.
    /// The user may have the application connected to the internet disabled.
    /// The device may have cell but no wifi and the user may have blocked
    /// transfer over cell.
    /// 
    /// The purpose of this property is to eliminate any attempt if any internet
    /// request if there is no access unless the request is initiated by an
    /// action by the user.
    /// </summary>
    public ConnectionStatus ConnectionStatus
    {
      set
      {
        // Stored for deciding whether background internet requests should be attempted.
        connectionStatus = value;
      }
    }

    /// <summary>
    /// IAB stands for InApp Billing. This is the system that controls all purchases from authorized 
    /// sources. This defines if we can connect to the IAP server.
    /// </summary>
    public ConnectionStatus IAPConnectionStatus
    {
      set
      {
        // Kept separately from ConnectionStatus, since the purchase server can be reachable or not
        // independently of general internet access.
        iapConnectionStatus = value;
      }
    }

    /// <summary>
    /// Call this function to inform the screen that the local data needs updating
    /// after a subscription status change.
    /// </summary>
    public SubscriptionPersistentData SubscriptionsInfo
    {
      set
      {
        // Stored by reference; the same instance is what SaveSubscriptionFile and
        // LoadSubscriptionFile would work with.
        subscriptionsInfo = value;
      }
    }
    #endregion properties

    #region Internal information
    /// <summary>
    /// Backing field for GameItems, null until the setter has been called.
    /// </summary>
    private GameItem[] gameItems;
    private List<Guid> purchasedItems = new List<Guid>();
    private EventHandler<ScoreSubmissionEventArgs> scoreSubmittedSuccessfully = IgnoreScoreSubmittedSuccessfully;
    private EventHandler<ScoreSubmissionEventArgs> scoreSubmissionFailed = IgnoreScoreSubmissionFailed;
    private EventHandler<ScoresRetrievedEventArgs> scoresRetrievedSuccessfully = IgnoreScoresRetrievedSuccessfully;
    private EventHandler scoresRetrievalFailed = IgnoreScoresRetrievalFailed;
    private EventHandler<FlightRankingRetrievedEventArgs> flightRankingRetrievedSuccessfully = IgnoreFlightRankingRetrievedSuccessfully;
    private EventHandler flightRankingRetrievalFailed = IgnoreFlightRankingRetrievalFailed;
    private EventHandler<UserFlightRankingRetrievedEventArgs> userFlightRankingRetrievedSuccessfully = IgnoreUserFlightRankingRetrievedSuccessfully;
    private EventHandler userFlightRankingRetrievalFailed = IgnoreUserFlightRankingRetrievalFailed;
    private EventHandler<GameItemPurchaseEventArgs> gameItemPurchaseStarted = IgnoreGameItemPurchaseStarted;
    private EventHandler<GameItemPurchaseEventArgs> gameItemPurchaseCompleted = IgnoreGameItemPurchaseCompleted;
    private EventHandler<GameItemPurchaseEventArgs> gameItemPurchaseFailed = IgnoreGameItemPurchaseFailed;
    private bool liveMode;
    private bool isServerDownForMaintenance;
    private bool modeFlag;
    private bool controllerMode;
    private bool controllerModeSecondary;
    private bool controllerModeTertiary;
    private ConnectionStatus connectionStatus;
    private ConnectionStatus iapConnectionStatus;
    private SubscriptionPersistentData subscriptionsInfo;
    /// <summary>
    /// File name of the protobuf-serialized ProductsData record in local storage.
    /// </summary>
    const string ProductsFilename = "Products.pbf";
    /// <summary>
    /// Protected so platform subclasses can tell whether no products file existed when products
    /// were loaded.
    /// </summary>
    protected bool wasProductFileAbsent;
    #endregion

    #region Event handling

    /// <summary>
    /// The OnUserCreationCompleted protected method raises the event that the user account
    /// has been created. Since this information is all handle internally, there is not
    /// arguments being passed.
    /// </summary>
    protected void OnUserCreationCompleted()
    {
    }

    /// <summary>
    /// The OnUserCreationFailed protected method raises the event that the user account
    /// has not been created. The failure reason is in the status argument. The generic
    /// unknown response comes with an additional string.
    /// </summary>
    /// <param name="status">Response message describing the previous
    /// request results.</param>
    protected void OnUserCreationFailed(ResponseMessage status)
    {
    }

    /// <summary>
    /// The OnAuthenticationCompleted protected method raises the event that the user has
    /// been authenticated. Since this information is all handle internally, there is not 
    /// arguments being passed.
    /// </summary>
    protected void OnAuthenticationCompleted()
    {
      authenticationCompleted(this, EventArgs.Empty);
    }

    /// <summary>
    /// The OnAuthenticationFailed protected method raises the event that the user could 
    /// not be authenticated by username and token. 
    /// </summary>
    /// <param name="status">Provide the reason for the failure to log in. The response
    /// could have been given because the login credentials were not found,
    /// because the server is not available for a known or unknown reason.</param>
    protected void OnAuthenticationFailed(ResponseMessage status)
    {
    }


    /// <summary>
    /// Raises the event for the flight ranking the server answered, or its failure when there was
    /// no answer.
    /// </summary>
    protected void OnFlightRankingRetrieved(GetFlightRankingResponse ranking)
    {
      if (ranking == null)
        flightRankingRetrievalFailed(this, EventArgs.Empty);
      else
        flightRankingRetrievedSuccessfully(this, new FlightRankingRetrievedEventArgs { RetrievedScores = ranking });
    }

    /// <summary>
    /// Raises the event for the user's own ranking the server answered, or its failure.
    /// </summary>
    protected void OnUserFlightRankingRetrieved(GetUserFlightRankingResponse ranking)
    {
      if (ranking == null)
        userFlightRankingRetrievalFailed(this, EventArgs.Empty);
      else
        userFlightRankingRetrievedSuccessfully(this, new UserFlightRankingRetrievedEventArgs { Ranking = ranking });
    }

    /// <summary>
    /// Raises the event for the scores of a leaderboard the server answered, or its failure.
    /// </summary>
    protected void OnScoresRetrieved(ScoreItem[] scores)
    {
      if (scores == null)
        scoresRetrievalFailed(this, EventArgs.Empty);
      else
        scoresRetrievedSuccessfully(this, new ScoresRetrievedEventArgs { RetrievedScores = scores });
    }

    /// <summary>
    /// Raises the event for the score the server took, or its failure when there was no answer.
    /// </summary>
    protected void OnScoreSubmitted(UploadScoreResponse response)
    {
      if (response == null)
        scoreSubmissionFailed(this, new ScoreSubmissionEventArgs());
      else
        scoreSubmittedSuccessfully(this, new ScoreSubmissionEventArgs());
    }

    /// <summary>
    /// The OnGameItemPurchaseFailed protected method raises the event that there was
    /// a failure while attempting to purchase a game item. It can be for a variety
    /// of reasons.
    /// </summary>
    /// <param name="status">The reason for the game item purchase failure.</param>
    /// <param name="errorMessage">last error message</param>
    protected void OnGameItemPurchaseFailed(ResponseMessage status, string errorMessage)
    {
      gameItemPurchaseFailed(this, new GameItemPurchaseEventArgs { Message = errorMessage });
    }
    /// <summary>
    /// The OnGameItemPurchaseStarted protected method raises the event to indicate 
    /// that the process to purchase a game item has begun. It does not tell if 
    /// the purchase will complete successfully or not.
    /// </summary>
    /// <param name="itemID">The item id of the item being purchased.</param>
    protected void OnGameItemPurchaseStarted(Guid itemID)
    {
      gameItemPurchaseStarted(this, new GameItemPurchaseEventArgs { ItemID = itemID });
    }

    /// <summary>
    /// The OnGameItemPurchaseCompleted protected method raises the event indicating
    /// that a game item has purchased successfully.
    /// </summary>
    /// <param name="itemID">The item id of the game item that was purchased.</param>
    protected void OnGameItemPurchaseCompleted(Guid itemID)
    {
      gameItemPurchaseCompleted(this, new GameItemPurchaseEventArgs { ItemID = itemID });
    }

    /// <summary>
    /// The upload failed for some reason. Indicate that the flight did not upload.
    /// The ID will be provided in case the caller needs to know which ID failed to
    /// upload, since multiple flights can be uploaded at the same time.
    /// </summary>
    /// <param name="id">Flight's uploaded ID that failed to upload.</param>
    protected void OnFlightUploadFailed(Guid id)
    {
    }

    /// <summary>
    /// The upload was successful. This event fires to indicate to the caller that the
    /// flight has uploaded successfully. The id gives a specific flight's id for multiple
    /// uploads.
    /// </summary>
    /// <param name="id">ID of the flight that successfully uploaded to the server.</param>
    protected internal void OnFlightUploadedSuccessfully(Guid id)
    {
      flightUploadedSuccessfully(this, new FlightUploadedEventArgs { ID = id, Logbook = LogbookManager.Entries.LastOrDefault() });
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Called when the store has answered the request for products.
    /// </summary>
    protected void ProductsSynchronizationComplete()
    {
      IsProductRequestPending = false;
    }

    /// <summary>
    /// The InitializeStandAloneIAP function is a virtual function that will be
    /// implemented in an iOS and Android specific way.
    /// </summary>
    public virtual void InitializeStandaloneIAP()
    {
    }
    /// <summary>
    /// The LogOut function is designed to log the user out of any
    /// single sign-in process the user did or UserName and Password
    /// NOTE: Since Standalone has to be the default mode, the base implementation
    /// is that no user is authenticated.
    /// </summary>
    public virtual void LogOut()
    {
    }

    /// <summary>
    /// The GetUserFlight function is designed to retrieve the
    /// current flight sims ranking of the user from the server.
    /// </summary>
    /// <param name="scope">The time scope of the scores to be retrieved. It can be for now,
    /// if hte last three months or for all time.</param>
    public virtual void GetUserFlightRanking(TimeScope scope)
    {
    }

    /// <summary>
    /// The GetFlightRanking function is designed to retrieve the flight sims ranking
    /// (flight time and landings) of all users from the server, at most maxCount of each.
    /// </summary>
    public virtual void GetFlightRanking(TimeScope scope, int maxCount)
    {
    }

    /// <summary>
    /// The GetScores function is designed to retrieve the scores of one leaderboard
    /// (one mission) from the server.
    /// </summary>
    public virtual void GetScores(Guid leaderboardID, TimeScope scope)
    {
    }

    /// <summary>
    /// The SubmitScore function is designed to send the user's score of one leaderboard
    /// (one mission) to the server.
    /// </summary>
    public virtual void SubmitScore(Guid leaderboardID, double score)
    {
    }

    /// <summary>
    /// The PurchaseGameItem function is designed to purchase a game item
    /// identified by its unique id.
    /// </summary>
    /// <param name="guid">The unique id of the game item.</param>
    public virtual void PurchaseGameItem(Guid guid)
    {
    }

    /// <summary>
    /// The UnlockPurchase function is designed to NOT approve a
    /// purchase but tell the server that it can restore the transaction
    /// for the next purchase. Since we are using Microsoft Azure MAS
    /// as our backend, we only have one pending transaction per 
    /// intended gameitem. By telling the server that the item cannot
    /// be purch2ased at this time, the server can discard the pending
    /// transaction and prevent further pending transaction for this 
    /// item. This is necessary since the approval of a transaction
    /// is not handled by the server, but left to the application.
    /// </summary>
    /// <param name="gameItemID">The ID of the game itrem that needs
    /// to be unlocked.</param>
    public virtual void UnlockPurchase(Guid gameItemID)
    {
    }



    /// <summary>
    /// The UpdateDisplayName function is designed to update the display name on the
    /// server and in the local persistent data to reflect where the server value
    /// is verified.
    /// </summary>
    /// <param name="username">The new username that will replace the old one.</param>
    internal virtual void UpdateDisplayName(string username)
    {
    }
    #endregion 
    #region Statics
    /// <summary>
    /// Forwards the same flag to both TextFeatureCollection and RunwaySlantContainer so they stay
    /// in the same mode; setting it here writes no state on CloudService itself.
    /// </summary>
    public static bool LiveMode
    {
      set
      {
        // Both static flags are set from one value, so neither may be assigned separately without
        // the two drifting apart.
        TextFeatureCollection.LiveMode = value;
        RunwaySlantContainer.LiveMode = value;
      }
    }

    /// <summary>
    /// The setter discards the value; this class stores no controller mode from it.
    /// </summary>
    public static bool ControllerMode
    {
      set
      {
      }
    }

    /// <summary>
    /// Static, so the value is shared by every CloudService instance.
    /// </summary>
    static bool checkPendingSubscriptions;
    static bool acceptPurchasedSubscriptions;
    /// <summary>
    /// protobuf-net serializes members by their ProtoMember tag number, so tag 1 on Products must
    /// not be renumbered or reused, or saved product files will no longer read back.
    /// </summary>
    [ProtoContract]
    public class ProductsData
    {
      /// <summary>
      /// List of products that the user has purchased over time.
      /// </summary>
      [ProtoMember(1)]
      public Guid[] Products
      {
        get;
        set;
      }
    }
    /// <summary>
    /// Get-only auto-property with no initializer, so it always holds the default PlatformID value.
    /// </summary>
    public static InfiniteFlight.DataTypes.PlatformID PlatformID
    {
      get;
    }
    #endregion statics

    /// <summary>
    /// File name for the locally cached subscription data read at startup.
    /// </summary>
    const string SubscriptionFile = "LocalData.dat";
    private static void EncryptStream(Stream stream, MemoryStream str)
    {
    }

    /// <summary>
    /// This function will write the local date to disk just in case there are differences from the
    /// server. This file will be loaded at startup. This is to provide faster access at startup and
    /// to make stand alone work without delays.
    /// </summary>
    public void SaveSubscriptionFile()
    {
    }

    /// <summary>
    /// Reads back the file written by SaveSubscriptionFile.
    /// </summary>
    public void LoadSubscriptionFile()
    {
    }


    /// <summary>
    /// Save the purchase information locally on a per user basis or on a per platform basis depending
    /// on which platform we are running. We need to save all the products we have purchased.
    /// </summary>
    public void SaveProducts()
    {
      using (var stream = File.Create(Path.Combine(FileSystem.AppDataRoot, ProductsFilename)))
        Serializer.Serialize(stream, new ProductsData { Products = PurchasedItems.ToArray() });
    }

    /// <summary>
    /// Load the products file if any so that we know which product we have purchased in the past.
    /// </summary>
    public void LoadProducts()
    {
      string path = Path.Combine(FileSystem.AppDataRoot, ProductsFilename);
      wasProductFileAbsent = !File.Exists(path);
      if (wasProductFileAbsent)
        return;
      using (var stream = File.OpenRead(path))
        PurchasedItems = new List<Guid>(Serializer.Deserialize<ProductsData>(stream).Products ?? new Guid[0]);
    }


    /// <summary>
    /// Empty static handlers with one signature for each event; each takes the matching event
    /// argument type.
    /// </summary>
    static void IgnoreAuthenticationCompleted(object sender, EventArgs e)
    {
    }
    static void IgnoreAuthenticationFailed(object sender, AuthenticationEventArgs e)
    {
    }
    static void IgnoreUserCreationCompleted(object sender, EventArgs e)
    {
    }
    static void IgnoreUserCreationFailed(object sender, AuthenticationEventArgs e)
    {
    }
    static void IgnoreScoreSubmittedSuccessfully(object sender, ScoreSubmissionEventArgs e)
    {
    }
    static void IgnoreScoreSubmissionFailed(object sender, ScoreSubmissionEventArgs e)
    {
    }
    static void IgnoreAwardSubmittedSuccessfully(object sender, EventArgs e)
    {
    }
    static void IgnoreAwardSubmissionFailed(object sender, EventArgs e)
    {
    }
    static void IgnoreScoresRetrievedSuccessfully(object sender, ScoresRetrievedEventArgs e)
    {
    }
    static void IgnoreScoresRetrievalFailed(object sender, EventArgs e)
    {
    }
    static void IgnoreUserScoreRetrievedSuccessfully(object sender, ScoreRetrievedEventArgs e)
    {
    }
    static void IgnoreUserScoreRetrievalFailed(object sender, EventArgs e)
    {
    }
    static void IgnoreFlightRankingRetrievedSuccessfully(object sender, FlightRankingRetrievedEventArgs e)
    {
    }
    static void IgnoreFlightRankingRetrievalFailed(object sender, EventArgs e)
    {
    }
    static void IgnoreUserFlightRankingRetrievedSuccessfully(object sender, UserFlightRankingRetrievedEventArgs e)
    {
    }
    static void IgnoreUserFlightRankingRetrievalFailed(object sender, EventArgs e)
    {
    }
    static void IgnoreFlightUploadedSuccessfully(object sender, FlightUploadedEventArgs e)
    {
    }
    static void IgnoreFlightUploadFailed(object sender, FlightUploadedEventArgs e)
    {
    }
    static void IgnoreCoinPackPurchaseCompleted(object sender, EventArgs e)
    {
    }
    static void IgnoreCoinPackPurchaseFailed(object sender, CoinPackPurchaseEventArgs e)
    {
    }
    static void IgnoreGameItemPurchaseStarted(object sender, GameItemPurchaseEventArgs e)
    {
    }
    static void IgnoreGameItemPurchaseCompleted(object sender, GameItemPurchaseEventArgs e)
    {
    }
    static void IgnoreGameItemPurchaseFailed(object sender, GameItemPurchaseEventArgs e)
    {
    }
    static void IgnoreUsernameChangeStarted(object sender, EventArgs e)
    {
    }
    static void IgnoreUsernameChangedSuccessfully(object sender, EventArgs e)
    {
    }
    static void IgnoreUsernameChangedFailed(object sender, UsernameChangedEventArgs e)
    {
    }
  }
}
