/*
 * Tweet takes a message and returns without doing anything with it.
 */
namespace Alvatec.InfiniteRunway
{
    using Alvatec.InfiniteRunway;
    using Microsoft.Xna.Framework;
    using System.Security.Cryptography;

    internal class SocialMediaManager
    {
        internal static void Tweet(string msg)
        {
        }
    }
}
