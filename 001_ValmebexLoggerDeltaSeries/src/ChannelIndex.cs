using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Valmebex.Logger.DeltaSeries {
    /// <summary> 
    /// Represents an index of a channel on a logger.
    /// This is used so channels can be indexed as the user sees rather than the byte the logger sees.
    /// </summary> 
    public class ChannelIndex
    {
        /// <summary> Gets a ChannelIndex from a byte. /// </summary> /// <param name="ID">The byte that represents the channel and subchannel.</param> /// <returns>The ChannelIndex represented by the passed byte.</returns> 
        public static ChannelIndex FromByte(byte ID) {
            // Bit layout: bits 6–7 channel type, bit 5 subchannel, bit 3 derived, bits 0–2 channel
            // number; bit 4 is ignored. Example: 0x4B gives type value 0x40, number 3, derived,
            // subchannel value 0.
            try {
                ChannelType t = (ChannelType)(ID & 0xC0);
                int index = ID & 0x07;
                bool derived = Convert.ToBoolean((ID & 0x08) >> 3);
                SubChannel sci = (SubChannel)((ID >> 5) & 0x01);
                return new ChannelIndex(index, t, sci, derived);
            } catch { return null; }
        }

        /// <summary>
        /// The pattern is letters, then digits, then at most one optional letter, over the whole
        /// string. Example: "DA2b" gives type "DA", index "2", subchannel "b".
        /// </summary>
        private static Regex regex = new Regex(string.Format("^(?<{0}>[A-Za-z]+)(?<{1}>\\d+)(?<{2}>[A-Za-z])?$", channelType, index, subchannel));
        private const string channelType    = "channelType";
        private const string index          = "index";
        private const string subchannel     = "subchannel";
        public static ChannelIndex FromString(string newID) {

            // A prefix the regex accepts but the switch does not list, such as "X", keeps these
            // defaults and so parses as a non-derived Serial channel.
            ChannelType ct = ChannelType.Serial;
            SubChannel sci = SubChannel.None;
            bool derived = false;

            // Match throws ArgumentNullException on null. A string that does not match makes this
            // method return null.
            Match m = regex.Match(newID);
            if (m.Success) {
                switch (m.Groups[channelType].Value) {
                    case "D":
                        ct = ChannelType.Digital;
                        break;
                    case "A":
                        ct = ChannelType.Analogue;
                        break;
                    case "S":
                        ct = ChannelType.Serial;
                        break;
                    case "DS":
                        ct = ChannelType.Serial;
                        derived = true;
                        break;
                    case "R":
                        ct = ChannelType.Digital;
                        derived = true;
                        break;
                    case "DA":
                        ct = ChannelType.Analogue;
                        derived = true;
                        break;
                }

                // \d+ can exceed int range, and then int.Parse throws OverflowException.
                int ind = int.Parse(m.Groups[index].Value);
                if (m.Groups[subchannel].Success) {
                    // The match ignores case, so the lower-cased name that ToString writes parses
                    // back. A letter naming no SubChannel member throws ArgumentException, which
                    // this method does not catch.
                    sci = (SubChannel)Enum.Parse(typeof(SubChannel), m.Groups[subchannel].Value, true);
                }

                // For "DA2b" the constructor drops the subchannel because the type is Analogue.
                return new ChannelIndex(ind, ct, sci, derived);
            }

            return null;
        }
        
        /// <summary> Gets the channel number represented by this instance. /// </summary> 
        public int ChannelNumber { get; private set; }
        /// <summary> Gets the subchannel represented by this instance. /// </summary> 
        public SubChannel SubChannel { get; private set; }
        /// <summary> Gets the type of channel represented by this instance. /// </summary> 
        public ChannelType ChannelType { get; private set; }
        
        /// <summary> Gets whether this channel is a derived channel. /// </summary> 
        public bool IsDerived { get; private set; }

        /// <summary> Initializes a new channel index. /// </summary> /// <param name="a_channelNumber">The number of the channel on the device.</param> /// <param name="a_type">The type of channel.</param> /// <param name="a_subChannel">The subchannel that the channel represents.</param> 
        public ChannelIndex(int a_channelNumber, ChannelType a_type, SubChannel a_subChannel = SubChannel.None, bool isDerived = false)
        {
            // Analogue channels always carry SubChannel.None, whatever is passed in.
            this.SubChannel = SubChannel.None;

            IsDerived = isDerived;
            this.ChannelType = a_type;
            ChannelNumber = a_channelNumber;

            if (ChannelType != ChannelType.Analogue)
                this.SubChannel = a_subChannel;
        }

        /// <summary> Outputs this ChannelIndex as a human readable string. /// </summary> /// <returns></returns> 
        public override string ToString()
        {
            string subc = string.Empty;

            if (SubChannel != SubChannel.None)
                subc = SubChannel.ToString().ToLower();

            string chid = string.Empty;

            if (IsDerived) {
                switch (ChannelType) {
                    case ChannelType.Digital:
                        chid = "R";
                        break;
                    case ChannelType.Analogue:
                        chid = "DA";
                        break;
                    case ChannelType.Serial:
                        chid = "DS";
                        break;
                }
            } else {
                switch (ChannelType) {
                    case ChannelType.Digital:
                        chid = "D";
                        break;
                    case ChannelType.Analogue:
                        chid = "A";
                        break;
                    case ChannelType.Serial:
                        chid = "S";
                        break;
                }
            }

            return string.Format("{0}{1}{2}", chid, ChannelNumber, subc);
        }

        /// <summary> Outputs this ChannelIndex as a byte. /// </summary> /// <returns>A byte representation of this channel index.</returns> 
        public byte ToByte()
        {
            // Only the low three bits of the number are kept, so ChannelNumber 9 encodes as 1.
            byte id = (byte)(ChannelNumber & 0x07);

            // The ChannelType value is OR-ed in unshifted, so its values must lie in bits 6–7 for
            // FromByte to read them back.
            id |= (byte)ChannelType;
            id |= (byte)(Convert.ToByte(IsDerived) << 3);

            // FromByte reads back only bit 5, so only SubChannel values 0 and 1 survive a round
            // trip.
            if (SubChannel != SubChannel.None)
                id |= (byte)(((byte)SubChannel) << 5);

            return id;
        }

        /// <summary> Overrides the default Equals for checking equals based on attributes. /// </summary> 
        public override bool Equals(object obj)
        {
            // All four properties must match. Any other object, null included, gives false.
            if(obj is ChannelIndex) {
                ChannelIndex o = (ChannelIndex)obj;
                return (o.ChannelNumber == ChannelNumber) && (o.ChannelType == ChannelType) && (o.SubChannel == SubChannel) && (o.IsDerived == IsDerived);
            } else {
                return base.Equals(obj);
            }

            
        }


    }
}
