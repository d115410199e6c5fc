namespace Alvatec.InfiniteRunway.Core.Utils
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.Serialization;
    using Alvatec.InfiniteRunway.UI;

    /// <summary>
    /// Static settings store backed by one shared container.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    public class Settings
    {
        private static SettingsContainer _container;
        /// <summary>
        /// Key under which input settings are stored.
        /// </summary>
        public const string InputKey = "Input";

        /// <summary>
        /// Raised around persistence so listeners can add or refresh their settings.
        /// </summary>
        public static event EventHandler Saving;
        public static event EventHandler Loaded;

        static Settings()
        {
            _container = new SettingsContainer();
        }

        static string FilePath
        {
            get { return Path.Combine(FileSystem.AppDataRoot, "Settings.xml"); }
        }

        /// <summary>What a lost live connection leads to.</summary>
        public static DisconnectOptionsType DisconnectAction { get; set; }

        /// <summary>
        /// Dark mode greys the controls' backgrounds.
        /// </summary>
        [PropertyName("Dark UI", "Grey backgrounds for the controls", 1)]
        public static bool DarkUI
        {
            get { return Get("DarkUI", false); }
            set { AddSetting("DarkUI", value); }
        }

        /// <summary>
        /// The volume of the aircraft's sounds, from 0 to 1.
        /// </summary>
        public static float AirplaneSoundsVolume
        {
            get { return Get("AirplaneSoundsVolume", 1f); }
            set { AddSetting("AirplaneSoundsVolume", value); }
        }

        /// <summary>
        /// The volume of the air traffic control and interface sounds, from 0 to 1.
        /// </summary>
        public static float UIEffectsVolume
        {
            get { return Get("UIEffectsVolume", 1f); }
            set { AddSetting("UIEffectsVolume", value); }
        }

        /// <summary>
        /// The address to reach one of the game's servers at: the scheme and host written in the
        /// code (an .example host) give way to the "ServerAddress" setting, which points at this
        /// machine; the path stays.
        /// </summary>
        public static string ServerAddress(string address)
        {
            return new Uri(new Uri(Get("ServerAddress", "http://127.0.0.1:5080/")), new Uri(address).PathAndQuery).ToString();
        }

        /// <summary>
        /// Tilting the device flies the aircraft.
        /// </summary>
        [PropertyName("Tilt to Fly", "Tilting the device flies the aircraft", 2)]
        public static bool ButtonEnableMotions
        {
            get { return Get("ButtonEnableMotions", false); }
            set { AddSetting("ButtonEnableMotions", value); }
        }

        /// <summary>
        /// The simulator shows its debug page and graphs over the flight (InfiniteRunwayCore.ShowDebug).
        /// </summary>
        [PropertyName("Debug", "The debug page and its graphs over the flight", 3)]
        public static bool ShowDebug
        {
            get { return Get("ShowDebug", false); }
            set { AddSetting("ShowDebug", value); }
        }

        /// <summary>
        /// The value stored under key, or defaultValue when none is.
        /// </summary>
        public static T Get<T>(string key, T defaultValue)
        {
            object value;
            return _container.Properties.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        /// <summary>
        /// Adds or replaces the value stored under key.
        /// </summary>
        public static void AddSetting(string key, object value)
        {
            _container.Properties[key] = value;
        }

        public static void Save()
        {
            if (Saving != null)
                Saving(null, EventArgs.Empty);
            using (FileStream stream = File.Create(FilePath))
                new DataContractSerializer(typeof(SettingsContainer)).WriteObject(stream, _container);
        }

        public static void Load()
        {
            if (File.Exists(FilePath))
            {
                using (FileStream stream = File.OpenRead(FilePath))
                    _container = (SettingsContainer)new DataContractSerializer(typeof(SettingsContainer)).ReadObject(stream);
            }
            if (Loaded != null)
                Loaded(null, EventArgs.Empty);
        }
    }
}
