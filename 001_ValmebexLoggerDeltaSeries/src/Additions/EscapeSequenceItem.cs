/*
 * Pairs an escaped two-character sequence with the text it stands for; both values are set once in
 * the constructor and only read afterwards.
 */
using System;

namespace Valmebex.Logger.DeltaSeries.Additions
{
    public class EscapeSequenceItem
    {
        private string m_strEscaped = String.Empty;
        private string m_strViewable = String.Empty;

        public EscapeSequenceItem(string a_strEscaped, String a_strViewable)
        {
            this.m_strEscaped = a_strEscaped;
            this.m_strViewable = a_strViewable;
        }

        public string Viewable
        {
            get { return m_strViewable; }
        }

        public string Escaped
        {
            get { return m_strEscaped; }
        }
    }
}
