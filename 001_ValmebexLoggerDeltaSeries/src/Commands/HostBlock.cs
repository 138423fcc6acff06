/*
 * Keeps four text values in HOST.TXT on the logger: a phone number, a last-read date in slashed
 * form, notes and one more string, each as one line of the file. Queries go out as a FileRead and
 * writes as a FileWriteString whose text is rebuilt from Fields just before sending. Both forms
 * end with a NUL character. Parsing tries the write form, then the read form, and only a read
 * reply updates Fields.
 */
using System;
using System.Linq;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class HostBlock : DeltaCommand, IFileSystemCommand
    {
        private FileRead m_readfile;
        private FileWriteString m_writefile;
        private const string m_filename = "HOST.TXT";

        public FieldString PhoneNumber { get { return (FieldString)this.Fields[0]; } }
        public FieldDateTime LastRead { get { return (FieldDateTime)this.Fields[1];  } }
        /// <summary>
        /// leave notes in this field.
        /// </summary>
        public FieldString Notes { get { return (FieldString)this.Fields[2]; } }
        public FieldString FTPPW { get { return (FieldString)this.Fields[3]; } }//for following versions

        public HostBlock(string strSendPrefix, string strReceivePrefix): base(m_filename, strSendPrefix, strReceivePrefix)
        {
            m_readfile = new FileRead(m_filename);
            m_writefile = new FileWriteString(strSendPrefix, strReceivePrefix, m_filename);
            m_readfile.FilePath.Value = CommandPrefix;
            m_readfile.AcceptChanges();
            m_writefile.FilePath.Value = CommandPrefix;
            m_writefile.AcceptChanges();
            Fields.Add(new FieldString());
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.DateSlashed));
            Fields.Add(new FieldString());
            Fields.Add(new FieldString());
            this.IsVolatile = false;
        }

        private void UpdateWriteCommand()
        {
            string lines = string.Empty;
            bool first = true;
            foreach (FieldBase field in Fields)
            {
                // CRLF goes only between fields, so the four values "a", "b", "" and "d" give
                // "a\r\nb\r\n\r\nd".
                if (!first)
                    lines = lines + "\r\n";
                else
                    first = false;
                lines = lines + field.ToString();
            }
            m_writefile.Lines.Value = lines;
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            try
            {
                // A parsed write reply is accepted without copying anything into Fields.
                if (m_writefile.Parse(strCommand, out error))
                {
                }
                else if (m_readfile.Parse(strCommand, out error))
                {
                    // Lines map to Fields by position. Lines past the fourth are skipped, and the
                    // result of each field's parse is ignored.
                    for (int i = 0; i < m_readfile.Lines.Count; i++)
                    {
                        if(this.Fields.Count > i)
                            this.Fields[i].Parse(m_readfile.Lines[i]);
                    }
                }
                else
                {
                    // Index -1 marks text that neither inner command parsed.
                    error = new InvalidParameterErrorReport(strCommand, this, -1);
                    return false;
                }
            }
            catch
            {
                error = new InvalidFormatErrorReport(strCommand, this);
                return false;
            }
            return true;
        }

        public override string ToString(CommandFormat format)
        {
            if (format == CommandFormat.Query)
            {
                return m_readfile.ToString(CommandFormat.Query) + "\0";
            }
            else
            {
                UpdateWriteCommand();
                return m_writefile.ToString(CommandFormat.Normal) + "\0";
            }

        }

        public override bool VerifyResponse(string a_Data)
        {
            // Both checks need HOST.TXT to appear in the reply with exactly this case.
            bool result = (m_writefile.VerifyResponse(a_Data) && a_Data.Contains(m_filename));
            if(result == false ) result = (m_readfile.VerifyResponse(a_Data) && a_Data.Contains(m_filename));
            return result;
        }

        public override bool VerifyPrefix(string prefixToCheck)
        {
            
            return (m_readfile.VerifyPrefix(prefixToCheck) || m_writefile.VerifyPrefix(prefixToCheck));
        }

        public string FilePath
        {
            // Returns the path held by the inner read command, which the constructor set to
            // CommandPrefix.
            get { return m_readfile.FilePath.Value; }
        }
        
    }
}
