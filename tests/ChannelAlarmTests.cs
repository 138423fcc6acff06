/*
 * Xunit tests for channel configuration, sensor and derived-channel commands, alarms, alarm
 * profiles, control outputs and live readings. Each test builds its own commands from reply text
 * or by setting fields, then checks the parsed values, the text written back and the error
 * reports. Only the channel index A1 is shared, and it is never changed.
 */
using System.Collections.Generic;
using System.Linq;
using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Additions;
using Valmebex.Logger.DeltaSeries.Commands;
using Valmebex.Logger.DeltaSeries.Fields;
using Xunit;

namespace Valmebex.Tests
{
    /// <summary> Channel configuration, alarms, control outputs and live readings. </summary>
    public class ChannelAlarmTests
    {
        /// <summary>
        /// Analogue channel 1, which the alarm and event commands put into their prefixes, as in
        /// "dALMA1" and "dECA1".
        /// </summary>
        static readonly ChannelIndex A1 = new ChannelIndex(1, ChannelType.Analogue);

        [Fact]
        public void ChannelConfigurationDecidesWhetherMessagesCompress()
        {
            var analogue = new AnalogueChannelConfiguration(1);
            // The empty fields between the fifth and eighth positions are allowed, and the eighth
            // takes the fifteen-minute interval as its int code.
            Assert.True(analogue.Parse("dACC1=1,1,0,1," + (int)TimeInterval.ONE_MIN + ",,," + (int)TimeInterval.FIFTEEN_MIN));
            analogue.UnitsEnum.Value = DataUnitsEnum.Millimeter;
            Assert.True(analogue.CanSMSMessagesCompress());
            // A new function that can't be logged in these units takes its own default units.
            analogue.ChannelDescriptionEnum.Value = LoggingFunctionEnum.Flow;
            Assert.Equal(DataUnitsEnum.l, analogue.UnitsEnum.Value);
            Assert.False(analogue.CanSMSMessagesCompress());
            // The first five fields are written back as parsed, the fifth being the one-minute
            // interval code.
            Assert.StartsWith("#ACC1=1,1,0,1," + (int)TimeInterval.ONE_MIN + ",", analogue.ToString(CommandFormat.Normal));

            var digital = new DigitalChannelConfiguration(2);
            // The chained assignment sets both flags to true.
            digital.Enabled.Value = digital.MessagingEnabled.Value = true;
            digital.SMSDataInterval.Value = TimeInterval.FIFTEEN_MIN;
            digital.UnitsEnum.Value = DataUnitsEnum.l;
            Assert.True(digital.CanSMSMessagesCompress());
            Assert.StartsWith("#DCC2=", digital.ToString());
        }

        [Fact]
        public void SensorAndDerivedChannelCommandsUseTheirPrefixes()
        {
            Assert.StartsWith("#DSC=", new DopplerSensorCommand(3).ToString());
            Assert.StartsWith("#DSF=", new DopplerFlowCommand().ToString());
            Assert.StartsWith("#ADD2=", new AnalogueDerivedData(2).ToString());
            Assert.StartsWith("#CECR1=", new ConfigureEventChannel(new ChannelIndex(1, ChannelType.Digital, SubChannel.None, true)).ToString());
            // The boost time command writes 50 when nothing has been set.
            Assert.Equal("#ABT=50", new AnalogueBoostTime().ToString());
            var autoCal = new AutoCal(4);
            Assert.True(autoCal.Parse("dACAL4=0.25"));
            Assert.Equal(0.25f, autoCal.AutoCalOffset.Value);
            var events = new EventConfiguration(A1);
            // The first field, 2, is read as the event block type of value 2.
            Assert.True(events.Parse("dECA1=2,1.5,1"));
            Assert.Equal(EventDataBlockTypes.Overflow, events.EventType.Value);

            // A trial parse goes into a new command of the same number or channel.
            CommandFormatErrorReport error;
            Assert.True(autoCal.TryParse("dACAL4=0.5", out error));
            Assert.False(autoCal.TryParse("dACAL3=0.5", out error));
            // The trial parse of 0.5 above succeeded, but this command still holds 0.25.
            Assert.Equal(0.25f, autoCal.AutoCalOffset.Value);
            Assert.True(events.TryParse("dECA1=2,2.5,1", out error));
            // A fresh digital command accepts a reply that carries only the first field.
            Assert.True(new DigitalChannelConfiguration(2).TryParse("dDCC2=1", out error));
        }

        [Fact]
        public void AlarmDeadbandIsClampedBeforePercentageIsStored()
        {
            var alarm = new AlarmFunction(A1);
            // With the width flag unset, there is no upper bound of 100, so 250 is kept.
            alarm.DeadbandValue = 250f;
            Assert.Equal(250f, alarm.DeadbandValue);
            alarm.ProfileWidthFlag.Value = true;
            Assert.Equal(100f, alarm.DeadbandMax);
            alarm.DeadbandValue = 250f;
            Assert.Equal(100f, alarm.DeadbandValue);
            // The clamped value 100 is stored as 1, so the stored field is the value divided by
            // 100.
            Assert.Equal(1f, alarm.Deadband.Value);

            // A reply in fixed-width mode keeps its own deadband after one in profile mode.
            var parsed = new AlarmFunction(A1);
            Assert.True(parsed.Parse("dALMA1=1,,10,2,0,,,,,,1,0.5,0"));
            Assert.True(parsed.Parse("dALMA1=1,,10,2,3,,,,,,0,0,0"));
            // The deadband is the fifth field of the latest reply, 3, taken unscaled.
            Assert.Equal(3f, parsed.Deadband.Value);
        }

        [Fact]
        public void AlarmProfileValuesTravelInBothForms()
        {
            var hex = new AlarmProfile(ProfileType.HighEnvelopeProfile, 2, A1, Float21DataType.HexCharacters);
            var changes = new List<ProfileValueChangedEventArgs>();
            hex.ProfileValueChanged += (sender, e) => changes.Add(e);
            // The reply holds 24 copies of one encoded value, one for each profile slot.
            Assert.True(hex.Parse("dAEH2A1=" + string.Concat(Enumerable.Repeat(ProfileValueEncoding.EncodeValue(1.5f), 24))));
            Assert.All(hex.ProfileValues, v => Assert.Equal(1.5f, v.Value.Value.Value));

            hex.ProfileValues[2].Value = new Float21(-3f);
            // Setting a slot raises ProfileValueChanged with that slot's index, and NewValue comes
            // through as a double.
            Assert.Equal(2, changes.Last().Index);
            Assert.Equal(-3.0, changes.Last().NewValue);
            // 18 characters decode to three values, so each hex-encoded value takes 6 characters;
            // the first three slots are read back as 1.5, 1.5 and the new -3.
            Assert.Equal(new[] { 1.5f, 1.5f, -3f }, ProfileValueEncoding.DecodeValues(hex.ToString().Substring("#AEH2A1=".Length, 18)));

            var ascii = new AlarmProfile(ProfileType.AlarmProfile, 1, A1, Float21DataType.ASCIICharacter);
            string threeCharacters = new Float21(0.75f).ToString(Float21DataType.ASCIICharacter);
            // In the ASCII form, each value takes 3 characters.
            Assert.Equal(3, threeCharacters.Length);
            Assert.True(ascii.Parse("dAP1A1=" + string.Concat(Enumerable.Repeat(threeCharacters, 24))));
            Assert.Equal(new Float21(0.75f), ascii.ProfileValues[23].Value);
            CommandFormatErrorReport error;
            Assert.False(ascii.Parse("dAP1A1=" + threeCharacters, out error));
            // A reply holding a single value instead of 24 fails with a parameter-count error, not
            // a value error.
            Assert.IsType<ParameterCountErrorReport>(error);
        }

        [Fact]
        public void AlarmMessagesKeepEveryFieldOfTheirLayout()
        {
            var cleared = new AlarmMessage("ALMCLR");
            // The date 131226 is read as day, month and two-digit year, giving 13 December 2026.
            Assert.True(cleared.Parse("dALMCLR=131226,10:20:30,Site,A1,High,Level,1.5,2.5,3.5,note"));
            Assert.Equal(new System.DateTime(2026, 12, 13, 10, 20, 30), cleared.AlarmDateTime);
            // The clear message carries three numbers before the note, and the alarm string ends
            // with the last number and the note joined by ", ".
            Assert.EndsWith("3.5, note", cleared.AlarmString);

            var raised = new AlarmMessage("ALM");
            Assert.True(raised.Parse("dALM=131226,10:20:30,Site,A1,High,Level,1.5,note"));
            // The raised-alarm layout has one number before the note.
            Assert.EndsWith("1.5, note", raised.AlarmString);
        }

        [Fact]
        public void ControlOutputsAreSetTriggeredAndReported()
        {
            var output = new AutomaticControlOutput(2);
            Assert.True(output.Parse("dACO2=1,41,13,08:00,18:00"));
            Assert.True(output.EventGate.TriggerState);
            Assert.Equal(3, output.EventGate.EventChannel);
            // The fourth field, 08:00, becomes the window start, hour 8.
            Assert.Equal(8, output.WindowStart.Value.Hour);

            var trigger = new TriggerControlOutput(1);
            trigger.ImmediateFlag.Value = true;
            trigger.TimeOfDayFlag.Value = false;
            // The immediate flag is written as 1 and the time-of-day flag as 0, in the first two
            // fields.
            Assert.StartsWith("#TRO1=1,0,", trigger.ToString());

            var alarm = new ControlOutputAlarm();
            Assert.True(alarm.Parse("dCONTROL=131226,10:20:30,Site,Pump on"));
            Assert.Equal(new System.DateTime(2026, 12, 13, 10, 20, 30), alarm.Timestamp);

            var file = new ControlOutputDataFile(@"\1\2026\12\2-1300.txt") { SiteName = "Site" };
            Assert.True(file.Parse("dFRD=\\1\\2026\\12\\2-1300.txt,20\n10:20:30,ON\n11:00:00,OF"));
            Assert.Equal(2, file.Index);
            // The data lines carry only times, so the date 2026-12-13 in the expected timestamp
            // comes from the path.
            Assert.Equal(new System.DateTime(2026, 12, 13, 11, 0, 0), file.Data.Last().Timestamp);
        }

        [Fact]
        public void LiveReadingsAreSortedByChannel()
        {
            var derived = new ImmediateDerivedValues();
            // Empty fields yield no entries, so this reply gives one digital value, 12, and
            // analogue values for channels 1 and 3 only, in that order.
            Assert.True(derived.Parse("dIDV=12,1,,,,,,,1.5,2,,,3.25,2,,,,,,,,,0.1,20,NAN"));
            DigitalChannelValue digital = derived.DigitalValues.Single();
            Assert.Equal(12f, digital.Value);
            Assert.False(digital.HasSubChannel);
            Assert.Equal(new[] { 1, 3 }, derived.AnalogueValues.Select(a => a.ChannelIndex));
            Assert.Equal(3.25f, derived.AnalogueValues[1].Value);

            var serial = new ImmediateSerialValues("#", "d");
            Assert.True(serial.Parse("dISV=,,4.5,9,,,,,3.6,12.1,21"));
            // Of the serial fields, only the second channel's are filled, so one serial value
            // results, and the last field, 21, is the signal strength.
            Assert.Equal(2, serial.SerialValues.Single().ChannelIndex);
            Assert.Equal(21f, serial.SignalStrength.Value);

            var counts = new DigitalPulseCounts(1);
            Assert.True(counts.Parse("dDPC1=120,7"));
            // The second field of the pulse-count reply is channel B's count.
            Assert.Equal(7, counts.PulseCountB.Value);
            var total = new Totaliser(1);
            Assert.True(total.Parse("dTOT1=1000,0.5,1,20,0,1,1,9"));
            // The totaliser's first field is read as a long.
            Assert.Equal(1000L, total.CurrentValueA.Value);
        }
    }
}
