/*
 * Checks the field types that hold single values in the logger's text protocol. Each test builds a
 * new field, then either feeds it protocol text through Parse or sets its Value. It then asserts
 * the decoded value or the text that ToString writes back. Parse returns false on malformed or
 * out-of-range text rather than throwing, so refused input is asserted with Assert.False.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Additions;
using Valmebex.Logger.DeltaSeries.Commands;
using Valmebex.Logger.DeltaSeries.Fields;
using Xunit;

namespace Valmebex.Tests
{
    /// <summary> Single values, free text and the packed and coded fields. </summary>
    public class FieldTests
    {
        [Fact]
        public void ValuesAreWrittenAndReadInTheProtocolForm()
        {
            var when = new FieldDateTime(FieldDateTime.DisplayType.Date);
            // The date form is day, month and two-digit year with no separators, so the slashed
            // form is refused.
            Assert.True(when.Parse("131226"));
            Assert.Equal(new DateTime(2026, 12, 13), when.Value);
            Assert.False(when.Parse("13/12/26"));

            var number = new FieldFloat();
            Assert.True(number.Parse("-12.5"));
            Assert.Equal("-12.5", number.ToString());
            // 256 is one past the byte range 0 to 255, so an eight-bit field must refuse it.
            Assert.False(new FieldUInt8().Parse("256"));

            // A flag has a third, unset state: null is written as "2", while "1" reads back as
            // true.
            var flag = new FieldFlag { Value = null };
            Assert.Equal("2", flag.ToString());
            Assert.True(flag.Parse("1") && flag.Value == true);

            var interval = new FieldTimeInterval();
            // The interval is written as the integer value of its enum member.
            Assert.True(interval.Parse(((int)TimeInterval.FIFTEEN_MIN).ToString()));
            Assert.Equal(TimeInterval.FIFTEEN_MIN, interval.Value);
        }

        [Fact]
        public void FreeTextIsEscapedAndReadBackWhole()
        {
            // Commas, dollar signs and line breaks each get a leading dollar, so the text stays
            // one comma-separated field: "," becomes "$,", "$" becomes "$$", and "\r\n" becomes
            // "$>".
            var text = new FieldString("a,b$c\r\nd");
            Assert.Equal("a$,b$$c$>d", text.ToString());
            var read = new FieldString();
            Assert.True(read.Parse(text.ToString()));
            Assert.Equal("a,b$c\r\nd", read.Value);
            // An empty string is written as "$0" rather than as nothing.
            Assert.Equal("$0", new FieldString("").ToString());

            // XML serialization must carry the plain value, including characters that XML itself
            // escapes, and not the protocol form.
            var serializer = new XmlSerializer(typeof(FieldString));
            var xml = new StringWriter();
            serializer.Serialize(xml, new FieldString("R&D <site>"));
            Assert.Equal("R&D <site>", ((FieldString)serializer.Deserialize(new StringReader(xml.ToString()))).Value);
        }

        [Fact]
        public void EscapesAreDecodedInOnePass()
        {
            // Text that already holds an escape-like pair such as "$0" survives an add-then-remove
            // round trip unchanged.
            Assert.Equal("cost$0", EscapeSequence.RemoveEscapedCharacters(EscapeSequence.AddEscapedCharacters("cost$0")));
            // "$$" decodes to "$" and the ">" after it is left as it is; a second pass over the
            // output would turn "$>" into a line break.
            Assert.Equal("$>", EscapeSequence.RemoveEscapedCharacters("$$>"));
        }

        [Fact]
        public void PasswordKeepsEmptyApartFromUnset()
        {
            var password = new FieldPassword();
            // An unset password writes nothing.
            Assert.Equal("", password.ToString());
            password.Value = "";
            var read = new FieldPassword();
            // An empty password is written in a form that reads back as empty, while empty input
            // reads back as unset (null), so the two states stay apart through a round trip.
            Assert.True(read.Parse(password.ToString()));
            Assert.Equal("", read.Value);
            Assert.True(read.Parse("") && read.Value == null);
        }

        [Fact]
        public void BothUnsetIsNoChange()
        {
            var version = new FieldVersion();
            // A field whose value and original value are both null counts as unchanged, and
            // ToString(true) writes nothing for it.
            Assert.False(version.IsChanged);
            Assert.Equal("", version.ToString(true));
            version.Value = new Version(3, 6);
            Assert.True(version.IsChanged);
            // RejectChanges puts the original value back, here null.
            version.RejectChanges();
            Assert.Null(version.Value);

            int backup;
            // A fresh field has no backup to pop, and the out value is then the type's default, 0.
            Assert.False(new FieldInt32().TryPopBackup(out backup));
            Assert.Equal(0, backup);
        }

        [Fact]
        public void VetoAndValidationGovernChanges()
        {
            bool allowed = false;
            // The validator (length under 5) and the ValueChanging veto act separately: the veto
            // stops a change outright, while a failing validation still stores the value and only
            // clears IsValid.
            var guarded = new FieldString("", (field, args) => ((string)args.NewValue).Length < 5);
            guarded.ValueChanging += (sender, e) => e.AllowChange = allowed;
            guarded.Value = "abc";
            // The veto refused "abc", so the value stays "" and still counts as valid.
            Assert.Equal("", guarded.Value);
            Assert.True(guarded.IsValid);
            allowed = true;
            guarded.Value = "abcdef";
            Assert.Equal("abcdef", guarded.Value);
            Assert.False(guarded.IsValid);
        }

        [Fact]
        public void PackedFieldsSplitIntoTheirParts()
        {
            var digital = new FieldDigitalType();
            // One number packs the sensor type and two sets of events: "49" reads as ForwardA with
            // rising and falling events on A.
            Assert.True(digital.Parse("49"));
            Assert.Equal(DigitalSensorType.ForwardA, digital.DigitalSensorType);
            Assert.Equal(EventType.RisingEdge | EventType.FallingEdge, digital.DigitalEventsA);
            digital.DigitalEventsB = EventType.RisingEdge;
            // Adding a rising event on B raises the written number from 49 to 113, a step of 64.
            Assert.Equal("113", digital.ToString());

            var rate = new FieldRateLoggingEnum(RateLoggingEnum.UnitsPerHour, true);
            // With volume logging allowed, units per hour are written as "7"; turning volume
            // logging off leaves the rate of logging as it was.
            Assert.Equal("7", rate.ToString());
            rate.AllowVolumeLogging = false;
            Assert.Equal(RateLoggingEnum.UnitsPerHour, rate.RateOfLogging);

            var sms = new FieldSMSMessageType();
            // SMS message types are read from letter codes.
            Assert.True(sms.Parse("FC"));
            Assert.Equal(MessageTypeCode.Flow_Pres_Compressed_report, sms.Value);

            var masks = new FieldMultiFlag(3);
            Assert.True(masks.Parse("1011"));
            // A multi-flag built for three flags yields an array of exactly three nullable flags.
            Assert.Equal(new bool?[] { true, false, true }, masks.Value);

            var units = new FieldUnits(DataUnitsEnum.LITRES);
            // Units parse from the byte value of the enum member.
            Assert.True(units.Parse(((byte)DataUnitsEnum.CUBIC_METRES).ToString()));
            Assert.Equal(DataUnitsEnum.CUBIC_METRES, units.Value);
        }

        [Fact]
        public void EventGateReadsTriggerAndChannel()
        {
            var gate = new FieldControlOutputEventGate();
            // The digits split into trigger state and channel: "13" reads as triggered on channel
            // 3, and clearing the trigger writes just "3".
            Assert.True(gate.Parse("13"));
            Assert.True(gate.TriggerState);
            Assert.Equal(3, gate.EventChannel);
            gate.TriggerState = false;
            Assert.Equal("3", gate.ToString());
        }

        [Fact]
        public void AnalogueChannelDescriptorsRoundTrip()
        {
            var channels = new FieldAnalogChanDescCollection();
            // There is one character per channel, channel 0 first. '7' has current and is not
            // internal, 'P' is internal with millivolts, and '0' has no capability at all. The
            // collection writes the same text back.
            Assert.True(channels.Parse("7P0"));
            Assert.Equal("7P0", channels.Value);
            FieldAnalogChannelDescriptor none = channels.Channels[2];
            Assert.False(none.IsAvaliable || none.HasMilliVolt || none.IsInternal || none.HasCurrent);
            Assert.True(channels.Channels[1].IsInternal && channels.Channels[1].HasMilliVolt);
            Assert.True(channels.Channels[0].HasCurrent && !channels.Channels[0].IsInternal);
        }

        [Fact]
        public void CodedFieldsAcceptOnlyTheirCodes()
        {
            var error = new FieldErrorCode();
            // Only defined codes parse: 255 is ERR_INTERNAL, while 25 and 0 are refused.
            Assert.True(error.Parse("255"));
            Assert.Equal(ErrorCode.ERR_INTERNAL, error.Value);
            Assert.False(error.Parse("25"));
            Assert.False(error.Parse("0"));

            var signal = new FieldSignal();
            // A signal reading is "R" followed by digits; the letter alone, or empty text, is
            // refused.
            Assert.True(signal.Parse("R23") && signal.SignalValue == 23);
            Assert.False(signal.Parse("R"));
            Assert.False(signal.Parse(""));

            var eventType = new FieldEventTypeEnum();
            // Setting only OriginalValue keeps it readable and still marks the field as changed.
            eventType.OriginalValue = EventDataBlockTypes.Overflow;
            Assert.Equal(EventDataBlockTypes.Overflow, eventType.OriginalValue);
            Assert.True(eventType.IsChanged);
        }
    }
}
