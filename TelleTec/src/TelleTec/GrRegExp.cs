using System.Text.RegularExpressions;

namespace TelleTec
{
    /// <summary>
    /// Класс для поиска по регулярным выражениям
    /// </summary>
    public class GrRegExp
    {
        /// <summary>
        /// Returns the number of matches of the pattern in the text, 0 when there is none.
        /// </summary>
        public int REFindInSring(string anyString, string regExpStr)
        {
            Regex re = new Regex(regExpStr);
            return re.Matches(anyString).Count;
        }

        /// <summary>
        /// Returns the index of the first character of the first match, -1 when there is none.
        /// </summary>
        public int GetPosFirstChRegExp(string anyString, string regExpStr)
        {
            Regex re = new Regex(regExpStr);
            Match firstMatch = re.Match(anyString);
            if (firstMatch.Success)
                return firstMatch.Index;
            else return -1;
        }
    }
}
