/*
 * Declares the Sha1Helper class with no fields or methods.
 */
namespace Alvatec.InfiniteRunway.Utils
{
    using System.Security.Cryptography;

    public class Sha1Helper
    {
    }
}
