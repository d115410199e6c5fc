using System;

namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// The service's answer to a sign-in: a SignInResponseCode.
    /// </summary>
    public class SignInResponse
    {
        public int ResponseCode { get; set; }
    }

    public enum SignInResponseCode
    {
        Success,
        InvalidDisplayName,
        InvalidNamesCombination,
        InvalidDisplayNameAndNames,
        InvalidUserCredentials,
        Failed,
        ActiveSubscriptionNotFound,
    }

    /// <summary>
    /// The service did not answer in time.
    /// </summary>
    public class ConnectionTimeoutException : Exception
    {
    }

    /// <summary>
    /// The service refused a request.
    /// </summary>
    public class CloudServiceException : Exception
    {
    }

    /// <summary>
    /// The purchase belongs to an account that another user is signed in to.
    /// </summary>
    public class AccountInUseException : Exception
    {
    }

    /// <summary>
    /// The purchase is already registered to another account.
    /// </summary>
    public class AlreadyExistException : Exception
    {
    }

    /// <summary>
    /// The service no longer accepts the user's authentication.
    /// </summary>
    public class InvalidAuthenticationException : Exception
    {
    }
}
