/*
 * Reads and writes the logger's CONFIG\GPS.TXT file through an inner FileRead and FileWriteString,
 * with latitude and longitude as two float fields, one per line of the file. Query format sends
 * the read request, and other formats build the write request from the current fields. A reply is
 * tried as a write reply first and as a read reply second.
 */
using System;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class GPS : DeltaCommand, IFileSystemCommand
    {
        FileRead m_readfile;
        FileWriteString m_writefile;

        const string m_filename = "CONFIG\\GPS.TXT";

        public FieldFloat Latitude
        {
            get { return (FieldFloat)Fields[0]; }
        }

        public FieldFloat Longitude
        {
            get { return (FieldFloat)Fields[1]; }
        }

        public GPS(string strSendPrefix, string strReceivePrefix)
            : base(m_filename, strSendPrefix, strReceivePrefix)
        {
            m_readfile = new FileRead(m_filename);
            m_writefile = new FileWriteString(strSendPrefix, strReceivePrefix, m_filename);
            m_readfile.FilePath.Value = CommandPrefix;
            m_readfile.AcceptChanges();
            m_writefile.FilePath.Value = CommandPrefix;
            m_writefile.AcceptChanges();

            Fields.Add(new FieldFloat());
            Fields.Add(new FieldFloat());

            IsVolatile = false;
        }

        void UpdateWriteCommand()
        {
            // Joins each field's text with CRLF and no trailing break, so latitude and longitude
            // become "lat\r\nlon" as the write command's lines.
            string strLines = string.Empty;
            bool first = true;
            foreach (FieldBase field in Fields)
            {
                if (!first)
                    strLines += "\r\n";
                else
                    first = false;

                strLines += field.ToString();
            }
            m_writefile.Lines.Value = strLines;
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            try
            {
                // A reply the write command parses is accepted without touching the fields; only a
                // read reply updates them, and its error report replaces the one from the write
                // attempt.
                if (!m_writefile.Parse(strCommand, out error))
                {
                    if (m_readfile.Parse(strCommand, out error))
                    {
                        for (int i = 0; i < m_readfile.Lines.Count; i++)
                        {
                            // Line i fills field i, so extra lines are ignored and missing lines
                            // leave later fields unchanged.
                            if (i < Fields.Count)
                                Fields[i].Parse(m_readfile.Lines[i]);
                        }
                    }
                    else
                    {
                        error = new InvalidParameterErrorReport(strCommand, this, -1);
                        return false;
                    }
                }
            }
            catch
            {
                // Any exception thrown while parsing is turned into a format error instead of
                // propagating.
                error = new InvalidFormatErrorReport(strCommand, this);
                return false;
            }
            return true;
        }

        public override string ToString(CommandFormat format)
        {
            if (format == CommandFormat.Query)
                return m_readfile.ToString(CommandFormat.Query) + "\0";
            else
            {
                // The write lines are rebuilt here so the written file matches the current field
                // values; both forms end with a NUL character.
                UpdateWriteCommand();
                return m_writefile.ToString(CommandFormat.Normal) + "\0";
            }
        }

        public override bool VerifyResponse(string a_Data)
        {
            // A reply must pass one inner command's check and also contain the file name.
            bool verified = m_writefile.VerifyResponse(a_Data) && a_Data.Contains(m_filename);
            if (!verified)
                verified = m_readfile.VerifyResponse(a_Data) && a_Data.Contains(m_filename);
            return verified;
        }

        public override bool VerifyPrefix(string prefixToCheck)
        {
            return m_readfile.VerifyPrefix(prefixToCheck) || m_writefile.VerifyPrefix(prefixToCheck);
        }

        public string FilePath { get { return m_readfile.FilePath.Value; } }
    }
}
