using System.Net.Http;


namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The page that lists the credits.
    /// </summary>
    public class CreditsPage : PageBase
    {
       
        public CreditsPage()
        {
        }
    }
}
