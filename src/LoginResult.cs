/*
 * Authenticate's outcome: Code 0 carries a User; other codes may carry the server's Message.
 */
namespace Alvatec.InfiniteRunway
{
    using Alvatec.InfiniteRunway.Cloud;

    public class LoginResult
    {
        public int Code { set; get; }

        public string Message { set; get; }

        public User User { set; get; }
    }
}
