using Alvatec.InfiniteRunway.Core.Utils;

namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// Choices kept on this device across runs, each stored in the settings store as it is set.
    /// </summary>
    public class LocalSettings
    {
        public static LocalSettings Instance { get; } = new LocalSettings();

        /// <summary>
        /// The situation last set up in the menu, as JSON.
        /// </summary>
        public string SharedSituation
        {
            get { return Settings.Get<string>("SharedSituation", null); }
            set { Store("SharedSituation", value); }
        }

        public string SituationPersistencyString
        {
            get { return Settings.Get<string>("SituationPersistencyString", null); }
            set { Store("SituationPersistencyString", value); }
        }

        public int RecomendedLocationId
        {
            get { return Settings.Get("RecomendedLocationId", 0); }
            set { Store("RecomendedLocationId", value); }
        }

        public bool ATCEnabled
        {
            get { return Settings.Get("ATCEnabled", false); }
            set { Store("ATCEnabled", value); }
        }

        public bool Simulate
        {
            get { return Settings.Get("Simulate", false); }
            set { Store("Simulate", value); }
        }

        public string PromotionDate
        {
            get { return Settings.Get<string>("PromotionDate", null); }
            set { Store("PromotionDate", value); }
        }

        static void Store(string key, object value)
        {
            Settings.AddSetting(key, value);
            Settings.Save();
        }
    }
}
