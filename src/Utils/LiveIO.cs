using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Alvatec.InfiniteRunway.Utils
{
    /// <summary>
    /// Reads what was downloaded.
    /// </summary>
    public static class LiveIO
    {
        /// <summary>
        /// The missions in a folder, one JSON file each; none when the folder is not there.
        /// </summary>
        public static IEnumerable<Mission> FindMissions(string directory)
        {
            if (!Directory.Exists(directory))
                return Enumerable.Empty<Mission>();
            return Directory.GetFiles(directory, "*.json", SearchOption.AllDirectories).Select(file => JsonConvert.DeserializeObject<Mission>(File.ReadAllText(file))).ToList();
        }
    }
}
