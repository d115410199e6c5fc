/*
 * Adds the settings page's captions and the purchase-restore messages to Strings.
 * PurchasesRestored ends in a colon and a space and has no placeholder, so any text meant to
 * follow it must be appended, since String.Format would leave it unchanged.
 */
namespace Alvatec.InfiniteRunway.UI
{
    /// <summary>
    /// The texts of the settings and the controls setup.
    /// </summary>
    public static partial class Strings
    {
        public static string Settings = "Settings";
        public static string Controls = "Controls";
        public static string AircraftSounds = "Aircraft Sounds";
        public static string ATCSounds = "ATC Sounds";
        public static string AdvancedOptions = "Advanced Options";
        public static string RestorePurchases = "Restore Purchases";
        public static string PurchasesRestored = "Purchases restored: ";
        public static string RestoreFailed = "The store could not restore the purchases.";
        public static string Axes = "Axes";
    }
}
