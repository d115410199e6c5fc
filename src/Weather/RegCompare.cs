using System.Text.RegularExpressions;

namespace Alvatec.InfiniteRunway.Weather
{
    internal class RegCompare
    {
        private Regex m_regex;
        private Match m_match;

        public string[] groups;
        public int[] indexes;

        public RegCompare(string regPattern)
        {
        }
    }
}
