/*
 * Holds the spoken radio word for each capital letter and digit.
 */
using System.Collections.Generic;
using Alvatec.InfiniteRunway.ATC;

namespace Alvatec.InfiniteRunway
{
    static class ATCUtils
    {
        /// <summary>
        /// Keys are only the capital letters A to Z and the digits 0 to 9. A lowercase letter or
        /// any other character is not a key, so TryGetValue returns false for it and the indexer
        /// throws KeyNotFoundException. The digit 9 is "Niner".
        /// </summary>
        static Dictionary<char, string> letters = new Dictionary<char, string>()
        {
            {'A', "Alpha"},
            {'B', "Bravo"},
            {'C', "Charlie"},
            {'D', "Delta"},
            {'E', "Echo"},
            {'F', "Foxtrot"},
            {'G', "Golf"},
            {'H', "Hotel"},
            {'I', "India"},
            {'J', "Juliet"},
            {'K', "Kilo"},
            {'L', "Lima"},
            {'M', "Mike"},
            {'N', "November"},
            {'O', "Oscar"},
            {'P', "Papa"},
            {'Q', "Quebec"},
            {'R', "Romeo"},
            {'S', "Sierra"},
            {'T', "Tango"},
            {'U', "Uniform"},
            {'V', "Victor"},
            {'W', "Whiskey"},
            {'X', "X-Ray"},
            {'Y', "Yankee"},
            {'Z', "Zulu"},
            {'0', "Zero"},
            {'1', "One"},
            {'2', "Two"},
            {'3', "Three"},
            {'4', "Four"},
            {'5', "Five"},
            {'6', "Six"},
            {'7', "Seven"},
            {'8', "Eight"},
            {'9', "Niner"}
        };

         public static void DumpMessageOptions(MessageBase msg)
        {

        }

        private static void DumpMessageOptionsInternal(List<MessageOption> list, int level)
        {

        }
    }
}
