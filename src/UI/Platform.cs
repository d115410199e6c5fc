using System.Reflection;
using System.Runtime.InteropServices;

namespace Alvatec.InfiniteRunway.UI
{
    /// <summary>
    /// The platform the program runs on.
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// The product as this platform knows it: the program's product name and the platform it
        /// was built for.
        /// </summary>
        public static string ProductId
        {
            get { return typeof(Platform).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product + " " + RuntimeInformation.RuntimeIdentifier; }
        }
    }
}
