using System;
using Foundation;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Utils;
using InfiniteFlight.DataTypes;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Base for sellable, downloadable items; most members keep the value as given, with no
    /// checks.
    /// </summary>
    public class ProductInformation
    {
        private bool isAvailable;
        /// <summary>
        /// Gets whether this aircraft can be unlocked
        /// </summary>
        /// <value><c>true</c> if available</value>
        public bool IsAvailable { get { return isAvailable; } }

        private bool isPurchased;
        /// <summary>
        /// Gets whether this aircraft has been purchased.  
        /// </summary>
        /// <value><c>true</c> if is purchased; otherwise, <c>false</c>.</value>
        public bool IsPurchased { get { RefreshStatus(); return isPurchased; } }

        /// <summary>
        /// Setting UnlockThreshold always calls RefreshStatus after storing the value, so the order
        /// of assignment matters to any status it computes.
        /// </summary>
        private int unlockThreshold;

        /// <summary>
        /// Gets or sets the unlock threshold.
        /// </summary>
        /// <value>The unlock threshold.</value>
        public int UnlockThreshold { get { return unlockThreshold; } set {  unlockThreshold = value;
                // Runs on every assignment, even when the value has not changed.
                RefreshStatus();
            } }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public virtual Guid ID { get { return id; } set { id = value; } }

        private Guid id;

        /// <summary>
        /// No null or empty check is made on any of the string setters here.
        /// </summary>
        private string name;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public virtual string Name { get { return name; } set { name = value; } }

        private bool isAvailableInTrial;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is available in trial version.
        /// </summary>
        /// <value><c>true</c> if is available in trial; otherwise, <c>false</c>.</value>
        public virtual bool IsAvailableInTrial { get { return isAvailableInTrial; } set { isAvailableInTrial = value; } }

        /// <summary>
        /// Subclasses that hide Index with new members keep their own field, so this one is only
        /// written when the setter is reached through a ProductInformation reference.
        /// </summary>
        private int index;

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        public virtual int Index { get { return index; } set { index = value; } }

        private bool isFree;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is free.
        /// </summary>
        /// <value><c>true</c> if is free; otherwise, <c>false</c>.</value>
        public virtual bool IsFree { get { return isFree; } set {  isFree = value; RefreshStatus(); } }

        private bool downloaded;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is downloaded.
        /// </summary>
        /// <value><c>true</c> if is downloaded; otherwise, <c>false</c>.</value>
        public virtual bool Downloaded { get { return downloaded; } set {  downloaded = value;
            } }

        /// <summary>
        /// Gets the remote path.
        /// </summary>
        /// <value>The remote path.</value>
        public virtual string RemotePath { get; }

        private bool downloadable;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is downloadable.
        /// </summary>
        /// <value><c>true</c> if is downloadable; otherwise, <c>false</c>.</value>
        public virtual bool Downloadable { get { return downloadable; } set {  downloadable = value;
            } }

        /// <summary>
        /// Stored as an already formatted locale string, not a number, so it cannot be compared or
        /// summed.
        /// </summary>
        private string price;

        /// <summary>
        /// Gets or sets the price formatted to the current locale.
        /// </summary>
        /// <value>The price.</value>
        public string Price {
			get { return price; }
			set {
				price = value;
			} }

        /// <summary>
        /// Read-only with no setter in this class; stays null unless assigned within the class.
        /// </summary>
        private GameItem gameItem;
        /// <summary>
        /// Gets the game item.  
        /// </summary>
        /// <value>The game item.</value>
        public GameItem GameItem { get { return gameItem; } }

        /// <summary>
        /// Read-only with no setter in this class; the package list's entry of this item, else the
        /// item's file at its remote path.
        /// </summary>
        PackageManifest package;

        /// <summary>
        /// Gets the package.
        /// </summary>
        /// <value>The package.</value>
        public PackageManifest Package { get {  return package ?? (package = Array.Find(DownloadManager.Instance.Packages ?? new PackageManifest[0], p => p.PackageID == ID)
                    ?? new PackageManifest { PackageID = ID, Name = Name, Files = new[] { RemotePath + ".zip" } }); } }

        /// <summary>
        /// A free item is owned from the start; one with no unlock threshold can be unlocked. Any
        /// other is owned once the cloud service counts it among the user's purchases.
        /// </summary>
        void RefreshStatus()
        {
            isPurchased = IsFree || CloudService.Instance != null && CloudService.Instance.PurchasedItems.Contains(ID);
            isAvailable = unlockThreshold <= 0;
        }
    }
}
