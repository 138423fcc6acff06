/*
 * Checks the commands that read and write files on the logger, the settings kept in such files,
 * plain session commands, and the decoding of downloaded data files. Commands are written with the
 * "#" prefix and parsed from replies with the "d" prefix. A file reply carries the path and size
 * on its first line and the content after it. Two helpers build a raw data file byte by byte,
 * packing values the way the logger does, so DeltaFile can be checked against known times, values
 * and event stamps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Additions;
using Valmebex.Logger.DeltaSeries.Commands;
using Xunit;

namespace Valmebex.Tests
{
    /// <summary> Logger files, file-backed settings, session commands and downloaded data files. </summary>
    public class FileTests
    {
        [Fact]
        public void FileCommandsReadAndWriteLoggerFiles()
        {
            var read = new FileRead(@"LOGS\A.TXT");
            Assert.Equal(@"#FRD=LOGS\A.TXT,", read.ToString(CommandFormat.Query));
            // The reply body is split into lines and unescaped, so "line$01" reads as "line1"
            // because "$0" decodes to nothing.
            Assert.True(read.Parse("dFRD=LOGS\\A.TXT,9\r\nline$01\r\nline2"));
            Assert.Equal(new[] { "line1", "line2" }, read.Lines);
            // The size is the number after the path on the reply's first line.
            Assert.Equal(9u, read.FileSize.Value);

            var line = new FileReadLine("#", "d");
            Assert.True(line.Parse("dFRL=A.TXT,2,second line"));
            Assert.Equal(2, line.LineNumber.Value);
            // The line number parsed from the reply is written back in the command's own form,
            // with the "#" prefix.
            Assert.Equal("#FRL=A.TXT,2,second line", line.ToString());

            var write = new FileWrite("#", "d", "B.TXT");
            write.Lines.Value = "x";
            Assert.Equal("#FWR=B.TXT,x", write.ToString());
            var writeString = new FileWriteString("#", "d", "C.TXT");
            writeString.Lines.Value = "a\r\nb";
            // FileWriteString escapes the line breaks so the whole text goes as one field, whereas
            // FileWrite sends its text as it is.
            Assert.Equal("#FWS=C.TXT,a$>b", writeString.ToString(CommandFormat.Normal));
            var append = new FileAppendString("#", "d");
            append.FilePath.Value = "D.TXT";
            append.Line.Value = "AT+CPOL=1,2,23410";
            // Commas in an appended line are escaped so they do not split the command's fields.
            Assert.Equal("#FAS=D.TXT,AT+CPOL=1$,2$,23410", append.ToString());
            var delete = new FileDelete("#", "d");
            Assert.StartsWith("#FDEL", delete.ToString());
            // The path in the reply may carry a leading backslash and still match the requested
            // file.
            Assert.True(new File("LOG.TXT", "#", "d").VerifyResponse("dFRD=\\LOG.TXT,5\r\nhello"));
        }

        [Fact]
        public void FileBackedSettingsAreReadFromAndWrittenToTheirFiles()
        {
            var host = new HostBlock("#", "d");
            Assert.Equal("#FRD=HOST.TXT,\0", host.ToString(CommandFormat.Query));
            // The first line of HOST.TXT is read as the phone number and the second as the
            // last-read date.
            Assert.True(host.Parse("dFRD=HOST.TXT,30\r\n07700900123\r\n13/12/26\r\nnotes"));
            Assert.Equal("07700900123", host.PhoneNumber.Value);
            Assert.Equal(new DateTime(2026, 12, 13), host.LastRead.Value);
            // Written back, the block becomes a FileWriteString of its lines joined with "$>".
            Assert.StartsWith("#FWS=HOST.TXT,07700900123$>13/12/26$>notes", host.ToString(CommandFormat.Normal));
            Assert.Equal("HOST.TXT", host.FilePath);

            var extras = new Extras("#", "d");
            CommandFormatErrorReport error;
            // The units are stored as byte values, one per line; the parse hands a
            // ValidCommandReport back through its out parameter.
            Assert.True(extras.Parse("dFRD=EXTRAS.TXT,4\r\n" + (byte)DataUnitsEnum.LITRES + "\r\n" + (byte)DataUnitsEnum.US_GALLONS, out error));
            Assert.IsType<ValidCommandReport>(error);
            Assert.Equal(DataUnitsEnum.US_GALLONS, extras.Digital2FCALUnits.Value);

            var gps = new GPS("#", "d");
            Assert.True(gps.Parse("dFRD=GPS.TXT,12\r\n51.5\r\n-0.12"));
            Assert.Equal(-0.12f, gps.Longitude.Value);
            var home = new HomeNetwork("#", "d");
            Assert.True(home.Parse("dFRD=HOMENET.TXT,6\r\nVodaNet"));
            Assert.Equal("VodaNet", home.Name.Value);
        }

        [Fact]
        public void SessionCommandsAreWrittenAsTheLoggerExpects()
        {
            var clock = new DateAndTime();
            // The date comes as day, month and two-digit year, and the time as hours, minutes and
            // seconds.
            Assert.True(clock.Parse("dDT=131226,10:20:30"));
            Assert.Equal(30, clock.LoggerTime.Value.Second);
            var echo = new Echo("#", "d");
            echo.IsEchoOn.Value = true;
            Assert.Equal("#ECHO=1", echo.ToString());
            var commissioning = new CommissioningMode("#", "d");
            commissioning.CommisioningModeFlag.Value = true;
            // A query writes only the command name, while the normal form adds the value, with a
            // set flag written as 1.
            Assert.Equal("#CM", commissioning.ToString(CommandFormat.Query));
            Assert.Equal("#CM=1", commissioning.ToString(CommandFormat.Normal));
            Assert.Equal("#ABORT", new Abort().ToString());
            Assert.Equal("#DO=TEST.SCR,OUT.TXT", new Do("TEST.SCR", "OUT.TXT", "#", "d").ToString(CommandFormat.Query));
            var valid = new ConfigFileValid();
            Assert.True(valid.Parse("dCFI=0,1"));
            Assert.True(valid.IsNonvolatileInvalid.Value.Value && !valid.IsCurrentInvalid.Value.Value);

            var transmit = new TransmitSetUp { TransmitType = CommunicationMethod.SMS, PhoneNumber = "07700900123" };
            // The destination is written as the method, a colon and the phone number; a local
            // method has no such form, so writing it throws NotSupportedException.
            Assert.Equal("#TSU=sms:07700900123", transmit.ToString());
            transmit.TransmitType = CommunicationMethod.Local;
            Assert.Throws<NotSupportedException>(() => transmit.ToString());
            var message = new TransmitMessage("#", "d");
            message.Destination.Value = "ftp:msg1.txt";
            // An empty message body is written as "$0".
            Assert.Equal("#MSG=ftp:msg1.txt,$0", message.ToString());
        }

        /// <summary> A value or an event stamp as the logger packs it: 7 bits a byte, low bits first. </summary>
        static IEnumerable<byte> Packed(uint value, int count)
        {
            // Each byte holds seven bits, lowest group first. A group from 0 to 63 is offset by 48
            // and one from 64 to 127 by 112, so 25 becomes byte 73 and 100 becomes byte 212.
            for (int i = 0; i < count; i++, value >>= 7)
            {
                uint bits = value & 0x7f;
                yield return (byte)(bits < 64 ? bits + 48 : bits + 112);
            }
        }

        static IEnumerable<byte> Text(string text)
        {
            // Each character is cast straight to a byte, which is enough for the ASCII header text
            // used here.
            return text.Select(c => (byte)c);
        }

        [Fact]
        public void DataFileDecodesIntoTimedValuesAndEventStamps()
        {
            var bytes = new List<byte>();
            // The header holds the start date and time and the interval as its integer; it ends
            // with the position as degrees and minutes with hemispheres, then the fix quality.
            bytes.AddRange(Text("!A1,131226,10:00:00," + (int)TimeInterval.FIFTEEN_MIN + ",3,2,,5130.5,N,930.5,W,1\r\n"));
            foreach (float value in new[] { 1.5f, -2.25f, 1000f })
                bytes.AddRange(Packed(DeltaFile.EncodeToFloat21(value), 3));
            bytes.AddRange(Text("\r\n\"D1,131226,2,0.2,1\r\n"));
            // The event stamp takes four packed bytes, 28 bits. Bit 27 is set, 10 sits in the
            // second seven-bit group and 25 in the first, which the test expects to read as state
            // 1 at 10.25 seconds.
            bytes.AddRange(Packed((1u << 27) | (10u << 7) | 25u, 4));

            var file = new DeltaFile(bytes, bytes.Count);
            DeltaDataBlock data = file.DataBlocks.Single();
            Assert.Equal(new[] { 1.5f, -2.25f, 1000f }, data.Values);
            // The first value is stamped one interval after the header time: 10:00:00 plus fifteen
            // minutes gives 10:15.
            Assert.Equal(new DateTime(2026, 12, 13, 10, 15, 0), data.StartTime);
            Assert.Equal(ChannelType.Analogue, data.Channel.ChannelType);
            Assert.Equal(1, data.Header.FixQuality);
            // Positions are degrees and minutes: 5130.5 N is 51 + 30.5/60 = 51.5083, and 930.5 W
            // is -(9 + 30.5/60) = -9.5083.
            Assert.Equal(51.5083f, data.Header.Lat, 3);
            Assert.Equal(-9.5083f, data.Header.Lon, 3);

            EventStamp stamp = file.EventBlocks.Single().EventStamps.Single();
            Assert.Equal(1, stamp.EventState);
            Assert.Equal(10.25, stamp.Time.TotalSeconds, 2);
            Assert.Equal(EventDataBlockTypes.Overflow, file.EventBlocks[0].Header.EventType.Value);
        }

        [Fact]
        public void TwentyOneBitNumbersKeepSignRangeAndMarkers()
        {
            // In the 21-bit form, 1.0 has 31 in the bits from 14 upward and nothing below them,
            // "07C000" in hex; 0.5 is one lower there at 30, "078000".
            Assert.Equal(31u << 14, DeltaFile.EncodeToFloat21(1f));
            Assert.Equal("07C000", DeltaFile.EncodeToFloat21Hex(1f));
            Assert.Equal(-3f, DeltaFile.CompressedTo32bitFloat(DeltaFile.EncodeToFloat21(-3f)));
            // A value beyond the range comes back as float.MaxValue instead of wrapping.
            Assert.Equal(float.MaxValue, DeltaFile.CompressedTo32bitFloat(DeltaFile.EncodeToFloat21(1e20f)));
            // Bit 20 set, the six bits from 14 to 19 all ones and a low part of 1 together mark a
            // missing value, which decodes as NO_VALUE.
            Assert.Equal(LoggingFunction.NO_VALUE, DeltaFile.CompressedTo32bitFloat((0x3Fu << 14) | 1 | 0x100000));
            // The ASCII and hex forms both read back into Float21 values equal to the one built
            // directly.
            Assert.Equal(new Valmebex.Logger.DeltaSeries.Fields.Float21(0.5f), Valmebex.Logger.DeltaSeries.Fields.Float21.FromASCII(DeltaFile.EncodeToFloat21ASCII(0.5f)));
            Assert.Equal(0.5f, Valmebex.Logger.DeltaSeries.Fields.Float21.FromHex("078000").Value);
        }
    }
}
