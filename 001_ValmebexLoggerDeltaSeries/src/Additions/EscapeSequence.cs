/*
 * Converts text between its readable form and an escaped form in which a dollar sign followed by
 * one character stands for a dollar, a comma, a CR-LF pair or a null character.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Valmebex.Logger.DeltaSeries.Additions
{ 
    public static class EscapeSequence
    {
        public const string EscapeSequenceLabel = "$";
        public const string Comma = "$,";
        public const string CarriageReturnLineFeed = "$>";
        public const string Dollar = "$$";
        public const string StringTerminator = "$0";
        public const string CommaReplacement = "$*";

        /// <summary>
        /// "$$" is listed first so adding escapes doubles the dollars before the other pairs add
        /// theirs.
        /// </summary>
        private static List<EscapeSequenceItem> LoggerEscapeSequences = new List<EscapeSequenceItem>() 
        { 
            new EscapeSequenceItem(Dollar, "$"), 
            new EscapeSequenceItem(Comma, ","), 
            new EscapeSequenceItem(CarriageReturnLineFeed, "\r\n"),
            new EscapeSequenceItem(StringTerminator, "\0")     //null
        };

        /// <summary>
        /// Decodes in one pass, so the text that one pair gives is never read as part of another.
        /// </summary>
        public static string RemoveEscapedCharacters(string a_strValue)
        {
            // Pairs not in the list, such as $*, are returned unchanged. For example, $$$, becomes
            // $, because $$ and $, are each matched and replaced separately.
            return Regex.Replace(a_strValue, @"\$.", match =>
            {
                EscapeSequenceItem item = LoggerEscapeSequences.Find(sequence => sequence.Escaped == match.Value);
                return item != null ? item.Viewable : match.Value;
            });
        }

        /// <summary>
        /// For example, the text $, becomes $$, after the dollar pass and $$$, after the comma
        /// pass, and RemoveEscapedCharacters turns that back into $,.
        /// </summary>
        public static string AddEscapedCharacters(string a_strValue)
        {
            string strReplaced = a_strValue;
            foreach (EscapeSequenceItem item in LoggerEscapeSequences)
            {
                strReplaced = strReplaced.Replace(item.Viewable, item.Escaped);
            }
            return strReplaced;
        }

        /// <summary>
        /// $* is not in the escape list, so a swapped comma passes through RemoveEscapedCharacters
        /// unchanged and contains no literal comma until it is swapped back.
        /// </summary>
        public static string ChangeEscapedCommaToFakeComma(string a_strValue)
        {
            return a_strValue.Replace(Comma, CommaReplacement);
        }

        public static string ChangeFakeCommaToEscapedComma(string a_strValue)
        {
            return a_strValue.Replace(CommaReplacement, Comma);
        }
    }
}
