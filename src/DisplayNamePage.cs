namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Where the user chooses the display name of the account made with a provider; with no
    /// provider, of the account already signed in to.
    /// </summary>
    public class DisplayNamePage : PageBase
    {
        AuthProvider? provider;

        public DisplayNamePage(AuthProvider? provider)
        {
            this.provider = provider;
        }
    }
}
