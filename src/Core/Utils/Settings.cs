namespace Alvatec.InfiniteRunway.Core.Utils
{
    using System;
    using System.Diagnostics.CodeAnalysis;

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
        }

        /// <summary>
        /// Adds or replaces the value stored under key.
        /// </summary>
        public static void AddSetting(string key, object obj)
        {
        }

        public static void Save()
        {
        }

        public static void Load()
        {
        }
    }
}
