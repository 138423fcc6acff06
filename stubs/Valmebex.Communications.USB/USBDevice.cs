// Stand-in for the maker's USB driver and for the loggers at the other end of the cable, which
// can't be had here. The attached loggers are simulated: they are listed in the text file that the
// environment variable VALMEBEX_USB_LOGGERS names, one a line, as
//     serial number, logger type name, firmware version, phone number, modem registers (yes/no)
// and a line added or removed while the program runs attaches or detaches that logger.
// Each simulated logger answers from what it has been sent: a write is stored and echoed back with
// the receive prefix, a query gets the stored values or an ERROR reply, and FRD, FWS and FAS work
// on files kept in memory (HOST.TXT holds the phone number from the start). While echo is on, its
// modem reports registration after commissioning mode is turned on, and the result of an FTP
// message, a few seconds later.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Valmebex.Communications.USB
{
    public class InputReceivedEventArgs : EventArgs
    {
        public InputReceivedEventArgs(string data)
        {
            Data = data;
        }

        public string Data { get; private set; }
    }

    public class USBDevice
    {
        public delegate void ForwardMessageDelegate(USBDevice sender, InputReceivedEventArgs e);

        /// <summary> All text that comes from the logger. </summary>
        public event ForwardMessageDelegate ResponseReceived;

        public const string LOGGER_LIST_VARIABLE = "VALMEBEX_USB_LOGGERS";
        static readonly TimeSpan MODEM_DELAY = TimeSpan.FromSeconds(3);
        const int ERROR_NO_PARAMETERS = 2, ERROR_FILE_NOT_FOUND = 10, ERROR_UNRECOGNISED_COMMAND = 18;

        static readonly Dictionary<string, USBDevice> s_Attached = new Dictionary<string, USBDevice>();

        readonly object m_Lock = new object();
        readonly Dictionary<string, string> m_Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> m_Files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly bool m_ModemRegisters;
        bool m_IsEchoOn;

        USBDevice(string[] line)
        {
            SerialNumber = line[0];
            LoggerTypeName = line[1];
            FirmwareVersion = line[2];
            m_Files["HOST.TXT"] = line[3];
            m_ModemRegisters = line[4].Equals("yes", StringComparison.OrdinalIgnoreCase);
        }

        public string SerialNumber { get; private set; }
        public string LoggerTypeName { get; private set; }
        public string FirmwareVersion { get; private set; }

        /// <summary> The loggers listed now; a logger still listed is the same device as before. </summary>
        public static USBDevice[] GetAttachedDevices()
        {
            string path = Environment.GetEnvironmentVariable(LOGGER_LIST_VARIABLE);
            lock (s_Attached)
            {
                string[] lines;
                try
                {
                    lines = string.IsNullOrEmpty(path) || !File.Exists(path) ? new string[0] : File.ReadAllLines(path);
                }
                catch (IOException)
                {
                    return s_Attached.Values.ToArray();
                }
                Dictionary<string, string[]> listed = lines.Select(l => l.Trim())
                    .Where(l => l.Length > 0 && !l.StartsWith("#"))
                    .Select(l => l.Split(',').Select(part => part.Trim()).ToArray())
                    .Where(parts => parts.Length >= 5)
                    .GroupBy(parts => parts[0]).ToDictionary(g => g.Key, g => g.First());
                foreach (string gone in s_Attached.Keys.Except(listed.Keys).ToList())
                    s_Attached.Remove(gone);
                foreach (KeyValuePair<string, string[]> line in listed)
                {
                    if (!s_Attached.ContainsKey(line.Key))
                        s_Attached[line.Key] = new USBDevice(line.Value);
                }
                return s_Attached.Values.ToArray();
            }
        }

        /// <summary> Sends text to the logger; its answer comes through ResponseReceived. </summary>
        public void Write(string text)
        {
            string reply;
            lock (m_Lock)
            {
                reply = Answer(text.TrimEnd('\0', '\r', '\n'));
            }
            Forward(reply + "\r\n");
        }

        string Answer(string text)
        {
            if (!text.StartsWith("#"))
                return ErrorReply(ERROR_UNRECOGNISED_COMMAND, text);
            string body = text.Substring(1);
            int equals = body.IndexOf('=');
            string prefix = equals < 0 ? body : body.Substring(0, equals);
            string values = equals < 0 ? null : body.Substring(equals + 1);
            string path = values == null ? "" : values.Split(',')[0];
            string rest = values == null || values.Length <= path.Length ? "" : values.Substring(path.Length + 1);
            string content;

            switch (prefix.ToUpperInvariant())
            {
                case "FRD":
                    if (!m_Files.TryGetValue(path, out content))
                        return ErrorReply(ERROR_FILE_NOT_FOUND, prefix);
                    return "dFRD=" + path + "," + content.Length + "\r\n" + content;
                case "FWS":
                    m_Files[path] = Unescape(rest);
                    return "d" + body;
                case "FAS":
                    m_Files.TryGetValue(path, out content);
                    m_Files[path] = content + Unescape(rest) + "\r\n";
                    return "d" + body;
            }

            if (values == null)
            {
                string stored;
                return m_Values.TryGetValue(prefix, out stored) ? "d" + prefix + "=" + stored : ErrorReply(ERROR_NO_PARAMETERS, prefix);
            }
            m_Values[prefix] = Merge(m_Values.ContainsKey(prefix) ? m_Values[prefix] : "", values);
            OnWritten(prefix.ToUpperInvariant(), values);
            return "d" + body;
        }

        /// <summary> What the logger and its modem do once a value is written. </summary>
        void OnWritten(string prefix, string values)
        {
            if (prefix == "ECHO")
                m_IsEchoOn = values.StartsWith("1");
            else if (prefix == "CM" && values.StartsWith("1") && m_IsEchoOn)
                ReportLater(m_ModemRegisters ? new[] { "+CREG: 0,1" } : new[] { "MODEM POWER OFF", "MODEM POWER OFF" });
            else if (prefix == "MSG" && values.StartsWith("ftp:", StringComparison.OrdinalIgnoreCase) && m_IsEchoOn)
            {
                string ftp;
                bool hasServer = m_Values.TryGetValue("FTPC", out ftp) && ftp.Length > 0 && !ftp.StartsWith(",") && !ftp.StartsWith("$0");
                ReportLater(hasServer ? new[] { "+FTPFSIZE: 0" } : new[] { "+CME ERROR: no FTP server\r\nMSG NOT SENT" });
            }
        }

        void ReportLater(string[] lines)
        {
            Task.Delay(MODEM_DELAY).ContinueWith(task =>
            {
                foreach (string line in lines)
                {
                    if (m_IsEchoOn)
                        Forward("\r\n" + line + "\r\n");
                }
            });
        }

        void Forward(string data)
        {
            ForwardMessageDelegate handler = ResponseReceived;
            if (handler != null)
                handler(this, new InputReceivedEventArgs(data));
        }

        static string ErrorReply(int code, string prefix)
        {
            return "dERROR=" + code + "," + prefix + ",0";
        }

        /// <summary> Keeps each stored value that the write leaves empty. </summary>
        static string Merge(string stored, string written)
        {
            Regex fieldSplit = new Regex(@"(?<!\$),");
            string[] old = fieldSplit.Split(stored);
            string[] fields = fieldSplit.Split(written);
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i].Length == 0 && i < old.Length)
                    fields[i] = old[i];
            }
            return string.Join(",", fields);
        }

        /// <summary> Turns the protocol's escape pairs ($$, $, $> and $0) back into text. </summary>
        static string Unescape(string text)
        {
            StringBuilder plain = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '$' && i + 1 < text.Length)
                {
                    char code = text[++i];
                    plain.Append(code == '>' ? "\r\n" : code == '0' ? "\0" : code.ToString());
                }
                else
                    plain.Append(text[i]);
            }
            return plain.ToString();
        }
    }
}
