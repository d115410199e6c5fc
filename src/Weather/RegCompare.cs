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
            m_regex = new Regex(regPattern);
        }

        /// <summary>
        /// Whether the text matches the pattern; on a match groups holds each group's text ("" when
        /// it took no part) and indexes where it starts.
        /// </summary>
        public bool Compare(string text)
        {
            m_match = m_regex.Match(text);
            if (!m_match.Success) return false;
            groups = new string[m_match.Groups.Count];
            indexes = new int[m_match.Groups.Count];
            for (int i = 0; i < groups.Length; i++)
            {
                groups[i] = m_match.Groups[i].Value;
                indexes[i] = m_match.Groups[i].Index;
            }
            return true;
        }
    }
}
