/*
 * Data shapes for users/login: LoginRequest is the body ApiCall.Authenticate posts and
 * LoginResponse the reply it reads. Only Code, where 0 means success, and Message are used there;
 * the profile comes from a separate users/info call.
 */
using System.Runtime.Serialization;
using Foundation;
using UIKit;

namespace Alvatec.InfiniteRunway
{
    [DataContract]
    public class LoginResponse
    {
        [DataMember]
        public string Message { set; get; }

        [DataMember]
        public int Code { set; get; }

        [DataMember]
        public string UserID { set; get; }

        [DataMember]
        public string Username { set; get; }

        [DataMember]
        public string Callsign { set; get; }

        [DataMember]
        public int AccountStatus { set; get; }

        [DataMember]
        public string RealName { set; get; }

        [DataMember]
        public string AuthToken { set; get; }
    }

    /// <summary>
    /// The body of users/login: the e-mail goes in username.
    /// </summary>
    public class LoginRequest
    {
        public string username { set; get; }

        public string password { set; get; }
    }
}
