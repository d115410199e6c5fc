/*
 * Declares serializable message and record types for a client–server exchange: request and
 * response messages for listing users, transferring users, uploading flights and uploading scores,
 * which derive from RequestBase or ResponseBase, plus the user, flight, transaction, score, coin
 * pack and game item records they carry or that sit beside them. Every class is marked
 * DataContract, so only members tagged DataMember are serialized, under their property names. Most
 * properties have only a setter, so values arrive through deserialization or assignment and land
 * in private backing fields. A second namespace holds constant subscription item keys and an empty
 * UserGroups class.
 */
namespace InfiniteFlight
{
	namespace DataTypes
	{
		using System;
		using System.Net;

		namespace DataBase
		{
		}

		namespace Maps
		{
		}


		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class GetUsersResponse : global::InfiniteFlight.DataTypes.ResponseBase
		{

			/// <summary>
			/// Holds the user records this response carries; each UserDataContract nests its own
			/// transaction and flight arrays, so one response can carry a user's whole account
			/// graph rather than flat rows.
			/// </summary>
			private UserDataContract[] users;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public UserDataContract[] Users
			{
				set { this.users = value; }
			}

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class TransferUsersRequest : global::InfiniteFlight.DataTypes.RequestBase
		{

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class TransferUsersResponse : global::InfiniteFlight.DataTypes.ResponseBase
		{

			/// <summary>
			/// Tallies reported after a user transfer. The DataMember attributes set no Name, so
			/// each property name, including the spelling TransferedFlights, is the serialized
			/// member name, and renaming a property changes what the other side must send or read.
			/// </summary>
			private int transferedFlights;

			private int newUsers;

			private int totalUsers;

			private int transferredMissionScores;

			private int anonymousUsers;

			/// <summary>
			/// Free text sent alongside the numeric counts of this response.
			/// </summary>
			private string message;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int TransferedFlights
			{
				set { this.transferedFlights = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int NewUsers
			{
				set { this.newUsers = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int TotalUsers
			{
				set { this.totalUsers = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int TransferredMissionScores
			{
				set { this.transferredMissionScores = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int AnonymousUsers
			{
				set { this.anonymousUsers = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Message
			{
				set { this.message = value; }
			}

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class UploadFlightRequest : global::InfiniteFlight.DataTypes.RequestBase
		{

			private string airportFrom;

			private string airportTo;

			/// <summary>
			/// Flight time and landing count are whole numbers; FlightDataContract stores the same
			/// pair and renders its flight time for display through Helper.FormatTimespan.
			/// </summary>
			private int flightTime;

			private int landingCount;

			/// <summary>
			/// DateTimeOffset keeps the sender's UTC offset with the instant, so the upload time is
			/// not tied to the server's local zone.
			/// </summary>
			private global::System.DateTimeOffset time;

			/// <summary>
			/// Numeric aircraft key, the same type as FlightDataContract.AircraftID, which stores
			/// the same kind of value for recorded flights.
			/// </summary>
			private int aircraftID;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string AirportFrom
			{
				set { this.airportFrom = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string AirportTo
			{
				set { this.airportTo = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int FlightTime
			{
				set { this.flightTime = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int LandingCount
			{
				set { this.landingCount = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.DateTimeOffset Time
			{
				set { this.time = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int AircraftID
			{
				set { this.aircraftID = value; }
			}

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class UploadFlightResponse : global::InfiniteFlight.DataTypes.ResponseBase
		{

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class UploadScoreRequest : global::InfiniteFlight.DataTypes.RequestBase
		{

			/// <summary>
			/// LeaderboardID and Value1 are the only properties in this request with getters, so
			/// they are the only values other code can read back from a request object.
			/// </summary>
			private global::System.Guid leaderboardID;

			/// <summary>
			/// Three numeric values per score upload; ScoreItem likewise carries three scores per
			/// entry.
			/// </summary>
			private double value1;

			private double value2;

			private double value3;

			private global::System.DateTimeOffset time;

			/// <summary>
			/// Free string payload sent with the score; nothing in these types parses it.
			/// </summary>
			private string data;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Guid LeaderboardID
			{
				set { this.leaderboardID = value; }
				get { return this.leaderboardID; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public double Value1
			{
				set { this.value1 = value; }
				get { return this.value1; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public double Value2
			{
				set { this.value2 = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public double Value3
			{
				set { this.value3 = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.DateTimeOffset Time
			{
				set { this.time = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Data
			{
				set { this.data = value; }
			}

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class UploadScoreResponse : global::InfiniteFlight.DataTypes.ResponseBase
		{

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class UserDataContract
		{

			private TransactionDataContract[] transactions;

			private FlightDataContract[] flights;

			private global::System.Guid id;

			/// <summary>
			/// Nullable decimal, so a user record can say the coin balance was not supplied, which
			/// differs from a balance of zero.
			/// </summary>
			private global::System.Nullable<decimal> coins;

			private string email;

			private string gameCenterID;

			private string ipAddress;

			/// <summary>
			/// Login and registration dates are nullable, so either may be absent from a serialized
			/// user record.
			/// </summary>
			private global::System.Nullable<global::System.DateTimeOffset> lastLoginDate;

			private string liveID;

			/// <summary>
			/// Password is a DataMember like the other fields, so it is serialized whenever a
			/// UserDataContract is.
			/// </summary>
			private string password;

			private global::System.Nullable<global::System.DateTimeOffset> registrationDate;

			/// <summary>
			/// UserStatus is serialized as part of the record along with the other DataMember
			/// fields.
			/// </summary>
			private UserStatus status;

			private string username;

			private string version;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public TransactionDataContract[] Transactions
			{
				set { this.transactions = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public FlightDataContract[] Flights
			{
				set { this.flights = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Guid ID
			{
				set { this.id = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Nullable<decimal> Coins
			{
				set { this.coins = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Email
			{
				set { this.email = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string GameCenterID
			{
				set { this.gameCenterID = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string IPAddress
			{
				set { this.ipAddress = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Nullable<global::System.DateTimeOffset> LastLoginDate
			{
				set { this.lastLoginDate = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string LiveID
			{
				set { this.liveID = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Password
			{
				set { this.password = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Nullable<global::System.DateTimeOffset> RegistrationDate
			{
				set { this.registrationDate = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public UserStatus Status
			{
				set { this.status = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Username
			{
				set { this.username = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Version
			{
				set { this.version = value; }
			}

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class FlightDataContract
		{

			/// <summary>
			/// Each flight record carries its own platform value, as each transaction does, rather
			/// than taking it from the user.
			/// </summary>
			private PlatformID platformID;

			private int landingCount;

			private int flightTime;

			private global::System.DateTimeOffset date;

			private string airportTo;

			private string airportFrom;

			private int aircraftID;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public PlatformID PlatformID
			{
				set { this.platformID = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int LandingCount
			{
				set { this.landingCount = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int FlightTime
			{
				set { this.flightTime = value; }
			}

			/// <summary>
			/// Not a DataMember, so it is never serialized; it is rebuilt from flightTime through
			/// Helper.FormatTimespan on every read, so assigning FlightTime changes what it
			/// returns.
			/// </summary>
			public string FlightTimeString
			{
				get { return global::InfiniteFlight.DataTypes.Helper.FormatTimespan(this.flightTime); }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.DateTimeOffset Date
			{
				set { this.date = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string AirportTo
			{
				set { this.airportTo = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string AirportFrom
			{
				set { this.airportFrom = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int AircraftID
			{
				set { this.aircraftID = value; }
			}

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class TransactionDataContract
		{

			private TransactionType type;

			/// <summary>
			/// Coins here is a non-nullable decimal, unlike UserDataContract.Coins, so a
			/// transaction always serializes a value, zero when unset.
			/// </summary>
			private decimal coins;

			private string confirmationData;

			/// <summary>
			/// Date and ItemID are nullable, so a transaction can be serialized with no date or
			/// with no linked item.
			/// </summary>
			private global::System.Nullable<global::System.DateTimeOffset> date;

			private global::System.Guid id;

			private global::System.Nullable<global::System.Guid> itemID;

			private PlatformID platformID;

			/// <summary>
			/// Price is a decimal on transactions, while CoinPackItem and GameItem keep price as a
			/// string that is not serialized.
			/// </summary>
			private decimal price;

			private string receiptData;

			/// <summary>
			/// The purchase status enum travels with each transaction record.
			/// </summary>
			private PurchaseTransactionStatus transactionStatus;

			private global::System.Guid userID;

			private string itemName;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public TransactionType Type
			{
				set { this.type = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public decimal Coins
			{
				set { this.coins = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string ConfirmationData
			{
				set { this.confirmationData = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Nullable<global::System.DateTimeOffset> Date
			{
				set { this.date = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Guid ID
			{
				set { this.id = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Nullable<global::System.Guid> ItemID
			{
				set { this.itemID = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public PlatformID PlatformID
			{
				set { this.platformID = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public decimal Price
			{
				set { this.price = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string ReceiptData
			{
				set { this.receiptData = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public PurchaseTransactionStatus TransactionStatus
			{
				set { this.transactionStatus = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Guid UserID
			{
				set { this.userID = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string ItemName
			{
				set { this.itemName = value; }
			}

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class ScoreItem
		{

			/// <summary>
			/// Score1, Score3 and Username have both accessors, so they can be read back, for
			/// example to sort or display entries; Score2 and CountryCode can only be assigned.
			/// </summary>
			private double score1;

			private double score2;

			private double score3;

			private string username;

			private string countryCode;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public double Score1
			{
				get { return this.score1; }
				set { this.score1 = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public double Score2
			{
				set { this.score2 = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public double Score3
			{
				get { return this.score3; }
				set { this.score3 = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Username
			{
				get { return this.username; }
				set { this.username = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string CountryCode
			{
				set { this.countryCode = value; }
			}

			/// <summary>
			/// Display value derived from score3, not a stored field: Score3 is passed to the same
			/// Helper.FormatTimespan used for flight times, and as it has no DataMember it is not
			/// serialized.
			/// </summary>
			public string FlightTime
			{
				get { return global::InfiniteFlight.DataTypes.Helper.FormatTimespan(this.score3); }
			}

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class CoinPackItem
		{

			/// <summary>
			/// Coin pack record: ID, coin count, name and description are DataMembers and are
			/// serialized.
			/// </summary>
			private global::System.Guid id;

			private int coins;

			private string name;

			private string description;

			private string price;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Guid ID
			{
				set { this.id = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int Coins
			{
				set { this.coins = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Name
			{
				set { this.name = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Description
			{
				set { this.description = value; }
			}

			/// <summary>
			/// Price has no DataMember, so it is left out of serialization and stays at its default
			/// after deserializing until code assigns it.
			/// </summary>
			public string Price
			{
				set
				{
					this.price = value;
				}
			}

		}

		[global::System.Runtime.Serialization.DataContractAttribute()]
		public partial class GameItem
		{

			/// <summary>
			/// ProductID is the only property of GameItem with a getter, so it is the one value
			/// other code can read back.
			/// </summary>
			private global::System.Guid productID;

			private int coins;

			private string name;

			private string description;

			private GameItemType type;

			private string price;

			private ProductState state;

			private bool isSubscription;

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public global::System.Guid ProductID
			{
				get { return this.productID; }
				set { this.productID = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public int Coins
			{
				set { this.coins = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Name
			{
				set { this.name = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public string Description
			{
				set { this.description = value; }
			}

			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public GameItemType Type
			{
				set { this.type = value; }
			}

			/// <summary>
			/// True only when type equals GameItemType.Consumable. It is computed on every read and
			/// not serialized, so it follows whatever Type was last deserialized or assigned.
			/// </summary>
			public bool IsConsumable
			{
				get { return this.type == GameItemType.Consumable; }
			}

			/// <summary>
			/// Like CoinPackItem.Price, this is not a DataMember and must be assigned locally after
			/// deserialization.
			/// </summary>
			public string Price
			{
				set
				{
					this.price = value;
				}
			}

			/// <summary>
			/// State has no DataMember, so a product state is never sent over the wire; it is set
			/// locally.
			/// </summary>
			public ProductState State
			{
				set { this.state = value; }
			}

			/// <summary>
			/// SubItemIDs and GameItemID are plain properties without DataMember, so they stay at
			/// their defaults (null and an empty Guid) after deserialization unless code assigns
			/// them.
			/// </summary>
			private global::System.Guid[] _SubItemIDs;
			public global::System.Guid[] SubItemIDs
			{
				set { this._SubItemIDs = value; }
			}

			private global::System.Guid _GameItemID;
			public global::System.Guid GameItemID
			{
				set { this._GameItemID = value; }
			}

			/// <summary>
			/// IsSubscription is a DataMember, unlike State, Price and the sub-item fields, so it
			/// is part of the serialized item.
			/// </summary>
			[global::System.Runtime.Serialization.DataMemberAttribute()]
			public bool IsSubscription
			{
				set { this.isSubscription = value; }
			}

		}

		public static partial class Helper
		{
		}
	}
}
namespace Alvatec.InfiniteRunway
{
	using System;
	using System.Net;
	using System.Net.Http;
	using System.Net.Http.Headers;
	using System.Runtime.Serialization.Json;
	using System.Runtime.Serialization.Formatters.Binary;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	public partial class UserGroups
	{

		/// <summary>
		/// The parameterless constructor does nothing and the class has no members here.
		/// </summary>
		public UserGroups()
		{
		}

	}

	public partial class Subscriptions
	{

		/// <summary>
		/// Subscription item keys kept as string constants. Being const, their values are compiled
		/// into every assembly that uses them, so changing one only takes effect in callers after
		/// they are rebuilt.
		/// </summary>
		public const string OneMonthFullAccess = "item8ad4638a1a0545ee946ccadd2f468460";

		public const string Beta = "item6f5336984cdf419ba8f20b3929b003fa";

		public const string YearlyFullAccess = "item8948881879e2458e92f767259895e9a5";

		public const string OneMonthBasic = "item7b11746140774073b83b3914dce30fdd";

		/// <summary>
		/// The consumable entries are distinct keys from the yearly full access and monthly basic
		/// keys, so a lookup by one key never matches the other form of the plan.
		/// </summary>
		public const string YearlyFullAccessConsumable = "item8e4f54ca00fe492aae8cc4d3a3ea745e";

		public const string OneMonthBasicConsumable = "itemd06f3cf0134f43acb7f754a3eb47c082";

		/// <summary>
		/// The parameterless constructor does nothing; the keys are static constants and need no
		/// instance.
		/// </summary>
		public Subscriptions()
		{
		}

	}
}
