/*
 * Reads the name stored in activity\Network.TXT through an inner FileRead and has no write side. A
 * parsed reply puts its first content line into the Name field. ToString passes the requested
 * format straight to the read command.
 */
using System;
using System.Linq;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class HomeNetwork : DeltaCommand
    {
        private const string m_filename = "activity\\Network.TXT";

        private FileRead m_readfile;
        public FieldString Name { get { return (FieldString)Fields[0]; } }

        public HomeNetwork(string strSendPrefix, string strReceivePrefix)
            : base(m_filename, strSendPrefix, strReceivePrefix)
        {
            this.IsVolatile = false;
            m_readfile = new FileRead(m_filename);
            m_readfile.FilePath.Value = CommandPrefix;
            m_readfile.AcceptChanges();
            Fields.Add(new FieldString());
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            try
            {
                if (m_readfile.Parse(strCommand, out error))
                {
                    if (m_readfile.Lines.Count >= 1)
                    {
                        // The result of Name.Parse is not checked. A reply with no content lines
                        // still counts as parsed and leaves Name as it was.
                        Name.Parse(m_readfile.Lines[0]);
                    }
                }
                else
                {
                    // Index -1 marks text that the inner read command did not parse.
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
            return m_readfile.ToString(format);
        }

        public override bool VerifyResponse(string a_Data)
        {
            // The filename match ignores case, unlike the case-sensitive check in Extras and
            // HostBlock.
            return (m_readfile.VerifyResponse(a_Data) && a_Data.ToLower().Contains(m_filename.ToLower()));
        }

        public override bool VerifyPrefix(string prefixToCheck)
        {
            return (m_readfile.VerifyPrefix(prefixToCheck));
        }
    }
}
