/*
 * Collects the general menu and promotion texts in Strings and offers Get, which uses reflection
 * to turn a field name into its current text. Every file's fields join this one partial class, so
 * Get reaches the texts of all of them. The fields are not readonly, so a text replaced at run
 * time is what Get returns from then on.
 */
using System.Reflection;

namespace Alvatec.InfiniteRunway.UI
{
    /// <summary>
    /// The texts the pages show, one member per name. Get looks a name up and shows the name
    /// itself when no member has it.
    /// </summary>
    public static partial class Strings
    {
        public static string BtnSolo = "Solo";
        public static string BtnMultiPlayer = "Multiplayer";
        public static string BtnMPJobBoard = "ATC Job Board";
        public static string Facebook = "Facebook";
        public static string Twitter = "Twitter";
        public static string OpenPageTitle = "Open Page";
        public static string OpenFacebookMessage = "Open our Facebook page?";
        public static string OpenTwitterMessage = "Open our Twitter page?";
        public static string ElitePromotionTitle = "Elite";
        public static string ElitePromotionMessage = "Become an Elite member to fly online with pilots from all over the world.";
        public static string MultiplayerPromotionTitle = "Multiplayer";
        public static string MultiplayerPromotionMessage = "Fly live with other pilots and air traffic control on the multiplayer servers.";
        public static string ATCPromotionTitle = "Air Traffic Control";
        public static string ATCPromotionMessage = "Take a position at an airport on the job board and guide the pilots flying live.";

        public static string Get(string key)
        {
            // The lookup is case-sensitive and sees only public static fields: Get("button_ok")
            // gives "OK", while Get("Button_OK") gives "Button_OK". A null key makes GetField
            // throw ArgumentNullException.
            FieldInfo field = typeof(Strings).GetField(key, BindingFlags.Public | BindingFlags.Static);
            return field != null ? (string)field.GetValue(null) : key;
        }
    }
}
