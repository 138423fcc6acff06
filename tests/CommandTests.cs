/*
 * Xunit tests for how a command parses a reply, tracks edits against the parsed values, writes
 * itself in the three formats, reports parse errors and rolls back. They also cover escaping of
 * "$" and ",", keeping a replaced field in its slot, converting channel indexes to and from text
 * and bytes, and saving and loading fields as XML.
 */
using System.IO;
using System.Text;
using System.Xml;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Commands;
using Xunit;

namespace Valmebex.Tests
{
    /// <summary> Writing commands, parsing replies and tracking edits; channel addressing; XML. </summary>
    public class CommandTests
    {
        [Fact]
        public void ParsedCommandChangedAndWrittenBackKeepsItsValues()
        {
            FTPConfigure ftp = new FTPConfigure("#", "d");
            Assert.True(ftp.Parse("dFTPC=ftp.example.org,logger,secret,0"));
            Assert.Equal("ftp.example.org", ftp.FTPServerUrl.Value);
            // Parsed values become the baseline, so a freshly parsed command reports no changes.
            Assert.False(ftp.HasChanges);

            ftp.Username.Value = "site7";
            Assert.True(ftp.HasChanges);
            Assert.Equal("#FTPC=,site7,,", ftp.ToString(CommandFormat.ChangesOnly));
            // The password parsed as "secret" is written empty, while the server and the last
            // field keep their parsed values.
            Assert.Equal("#FTPC=ftp.example.org,site7,,0", ftp.ToString(CommandFormat.Normal));
            // A query writes only the prefix, with no "=".
            Assert.Equal("#FTPC", ftp.ToString(CommandFormat.Query));

            var copy = new FTPConfigure("#", "d");
            copy.CopyFrom(ftp);
            Assert.Equal("site7", copy.Username.Value);
            ftp.RejectChanges();
            // RejectChanges goes back to the last parsed value, and the copy made before it keeps
            // "site7".
            Assert.Equal("logger", ftp.Username.Value);
        }

        [Fact]
        public void FailedParseReportsTheFieldAndRollsBack()
        {
            FTPConfigure ftp = new FTPConfigure("#", "d");
            ftp.Parse("dFTPC=old.example.org,logger,,1");
            CommandFormatErrorReport error;
            Assert.False(ftp.Parse("dFTPC=new.example.org,other,,x", out error));
            // The bad value "x" is in the fourth field, reported as the zero-based index 3, and
            // every field, including the server, stays as it was before the failed parse.
            Assert.Equal(3, Assert.IsType<InvalidParameterErrorReport>(error).ParameterIndex);
            Assert.Equal("old.example.org", ftp.FTPServerUrl.Value);

            // A reply for another command is rejected by its prefix before any field is read.
            Assert.False(ftp.Parse("dECHO=1", out error));
            Assert.IsType<WrongPrefixErrorReport>(error);
            var valid = new ConfigFileValid();
            Assert.True(valid.TryParse("dCFI=0,0", out error));
            // IsCurrentInvalid is a nullable bool, so its value is read with .Value.Value.
            Assert.True(valid.IsCurrentInvalid.Value.Value);
        }

        [Fact]
        public void EscapedDollarBeforeADelimiterEndsItsField()
        {
            FTPConfigure ftp = new FTPConfigure("#", "d");
            ftp.FTPServerUrl.Value = "host$";
            ftp.Username.Value = "a,b";
            string text = ftp.ToString(CommandFormat.Normal);
            // "$" doubles to "$$" and "," becomes "$,", so the reader must treat "$$," as an
            // escaped dollar followed by a delimiter, not as "$" followed by an escaped comma.
            Assert.Equal("#FTPC=host$$,a$,b,,1", text);
            var read = new FTPConfigure("#", "d");
            Assert.True(read.Parse(text));
            Assert.Equal("host$", read.FTPServerUrl.Value);
            Assert.Equal("a,b", read.Username.Value);
        }

        [Fact]
        public void AssignedFieldKeepsItsPlace()
        {
            var clock = new DateAndTime();
            // Assigning a new field object, rather than setting its value, must still write that
            // field first in the command.
            clock.LoggerDate = new Valmebex.Logger.DeltaSeries.Fields.FieldDateTime(new System.DateTime(2026, 12, 13), Valmebex.Logger.DeltaSeries.Fields.FieldDateTime.DisplayType.Date);
            clock.LoggerTime.Value = new System.DateTime(1, 1, 1, 10, 20, 30);
            Assert.Equal("#DT=131226,10:20:30", clock.ToString());
            // 13 December 2026 falls on a Sunday.
            Assert.Equal(System.DayOfWeek.Sunday, clock.Day);
        }

        [Fact]
        public void ChannelIndexesRoundTripAsTextAndByte()
        {
            ChannelIndex digitalB = ChannelIndex.FromString("D2b");
            Assert.Equal(ChannelType.Digital, digitalB.ChannelType);
            // The lower-case "b" suffix reads as sub-channel B and is written back the same way.
            Assert.Equal(SubChannel.B, digitalB.SubChannel);
            Assert.Equal("D2b", digitalB.ToString());
            Assert.Equal(digitalB, ChannelIndex.FromByte(digitalB.ToByte()));

            ChannelIndex derived = ChannelIndex.FromString("DA1");
            Assert.True(derived.IsDerived && derived.ChannelType == ChannelType.Analogue);
            Assert.Equal(derived, ChannelIndex.FromByte(derived.ToByte()));
            // On an analogue channel, sub-channel A adds no suffix to the text.
            Assert.Equal("A3", new ChannelIndex(3, ChannelType.Analogue, SubChannel.A).ToString());
            // Text with the number before the type letter is not a channel index, so the result is
            // null.
            Assert.Null(ChannelIndex.FromString("3D"));
        }

        [Fact]
        public void CommandFieldsAreSavedAndLoadedAsXml()
        {
            var saved = new FTPConfigure("#", "d");
            saved.FTPServerUrl.Value = "ftp.example.org";
            saved.PassiveFlag.Value = false;
            var text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                saved.SerializeToXml("ftp", writer);

            var loaded = new FTPConfigure("#", "d");
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
                Assert.True(loaded.DeserializeFromXml(reader));
            Assert.Equal("ftp.example.org", loaded.FTPServerUrl.Value);
            Assert.False(loaded.PassiveFlag.Value.Value);
        }
    }
}
