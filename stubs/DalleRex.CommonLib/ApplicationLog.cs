// Stand-in for the maker's DalleRex.CommonLib logging, which can't be had here: writes each
// message as a line of Application.log in the Location folder.
using System;
using System.IO;

namespace DalleRex.CommonLib
{
    public class ApplicationLog
    {
        static readonly ApplicationLog m_Instance = new ApplicationLog();
        readonly object m_Lock = new object();

        public static ApplicationLog Instance { get { return m_Instance; } }

        /// <summary> The folder of the log file; the temporary folder until set. </summary>
        public string Location { get; set; }

        public void Message(DateTime time, string category, string text)
        {
            string folder = string.IsNullOrEmpty(Location) ? Path.GetTempPath() : Location;
            lock (m_Lock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "Application.log"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}{3}", time, category, text, Environment.NewLine));
            }
        }

        public void Error(string text)
        {
            Message(DateTime.Now, "Error", text);
        }
    }
}
