/*
 * Parses an FTP configuration reply into a command, changes one field and prints the command
 * twice: once with only the changed field and once in full. It then builds a data file in memory
 * from a header line and three encoded floats, and prints each block that the file decodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Additions;
using Valmebex.Logger.DeltaSeries.Commands;

namespace Valmebex.Example
{
    /// <summary> Parses a logger reply, writes a changed command and decodes a small data file. </summary>
    static class Program
    {
        static void Main()
        {
            // The tests show that written commands start with the first argument ("#FTPC=") and
            // that parsed replies start with the second ("dFTPC=").
            var ftp = new FTPConfigure("#", "d");
            string reply = "dFTPC=ftp.example.org,logger,,1";
            Console.WriteLine("Reply     {0}", reply);
            ftp.Parse(reply);
            Console.WriteLine("Parsed    server {0}, user {1}, passive {2}", ftp.FTPServerUrl.Value, ftp.Username.Value, ftp.PassiveFlag.Value);

            ftp.Username.Value = "site7";
            // Only the edited field is written and the other fields are left empty, which prints
            // "#FTPC=,site7,,".
            Console.WriteLine("Changes   {0}", ftp.ToString(CommandFormat.ChangesOnly));
            // Every field is written, with the parsed server and the last field as parsed, which
            // prints "#FTPC=ftp.example.org,site7,,1".
            Console.WriteLine("Full      {0}", ftp.ToString(CommandFormat.Normal));

            // A data block for analogue channel 1, logged every 15 minutes, holding three values.
            var bytes = new List<byte>(("!A1,131226,10:00:00," + (int)TimeInterval.FIFTEEN_MIN + "\r\n").Select(c => (byte)c));
            foreach (float value in new[] { 1.5f, 2.25f, -0.5f })
                bytes.AddRange(DeltaFile.EncodeToFloat21ASCII(value).Select(c => (byte)c));
            // The second argument is the number of bytes in the list to decode.
            var file = new DeltaFile(bytes, bytes.Count);
            foreach (DeltaDataBlock block in file.DataBlocks)
                Console.WriteLine("Data file channel {0} from {1:yyyy-MM-dd HH:mm}: {2}", block.Channel, block.StartTime, string.Join(", ", block.Values));
        }
    }
}
