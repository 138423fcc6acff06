/*
 * Parses a delta file, a byte stream of text lines, into data blocks of decoded float values and
 * event blocks of time-stamped state changes, and provides the 21-bit float encoding those values
 * use. DecompressBytes walks the bytes once. A header prefix byte starts a new block and hands the
 * rest of its line to the header parser, and other non-line-break bytes are decoded as values of
 * whichever block kind was started last. Failures are raised through the static AddErrorMessage
 * event or swallowed, so a partly corrupt file still yields the blocks that did parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Valmebex.Logger.DeltaSeries.Commands;
using Valmebex.Logger.DeltaSeries.ErrorReporting;

namespace Valmebex.Logger.DeltaSeries.Additions
{
	/// <summary>
	/// Base for both block kinds: it holds the parsed header and exposes its channel and date, and
	/// DeltaDataBlock overrides StartTime to add the header's time and interval.
	/// </summary>
	public abstract class DeltaBlock
	{
		/// <summary>
		/// The same value the 21-bit decoder yields for the clamped maximum.
		/// </summary>
		public const float NoDataValue = float.MaxValue;
		protected DeltaBlockHeader m_blockHeader;

        public DeltaBlock(DeltaBlockHeader a_blockHeader)
		{
			this.m_blockHeader = a_blockHeader;
		}

		public virtual void ParseBlock(byte[] bytes)
        {
        }

		public ChannelIndex Channel
		{
			get
			{
				return this.m_blockHeader.Channel;
			}
		}

		public virtual DateTime StartTime
		{
            get
            {
                return this.m_blockHeader.Date;
            }
		}
	}
}

namespace Valmebex.Logger.DeltaSeries.Additions
{
    public class DeltaFile
    {
        public delegate void HeaderErrorEventHandler(object sender, EventArgs e);
        
        /// <summary>
        /// Static, so one subscription receives errors from every DeltaFile; the message text is
        /// passed as the sender argument, with empty event args.
        /// </summary>
        public static event HeaderErrorEventHandler AddErrorMessage;

        private List<DeltaDataBlock> m_dataBlocks = new List<DeltaDataBlock>();
		private List<DeltaEventBlock> m_eventBlocks = new List<DeltaEventBlock>();
        private int m_intfilesize;
		private bool m_blnValidFile;

        public DeltaFile(List<byte> bytes, int a_intfilesize)
        {
            m_intfilesize = a_intfilesize;
            m_blnValidFile = DecompressBytes(bytes);
        }

		/// <summary>
		/// blnDataBlock records which header kind came last and so decides whether a value is a
		/// 3-character float or a 4-character event stamp. Each step has its own try block, so a
		/// failure skips only the current byte. Returns true when at least one block of either kind
		/// was accepted.
		/// </summary>
		private bool DecompressBytes(List<byte> bytes)
        {
            DeltaDataBlock dataBlock = new DeltaDataBlock(new DataBlockHeader());
			DeltaEventBlock eventBlock = new DeltaEventBlock(new EventBlockHeader());
			bool blnDataBlock = false;

            for (int n = 0; n < bytes.Count; n++)
            {
                try
                {
                    if (bytes[n] == dataBlock.Header.CommandPrefix[0])
                    {
                        dataBlock = new DeltaDataBlock(new DataBlockHeader());
						blnDataBlock = true;                                               
                        // Leaves n on the line terminator, which the later checks pass over, so
                        // the loop's increment moves past it.
                        n = RetrieveDataHeader(bytes, this.m_dataBlocks, dataBlock, n);
                    }
                }
                catch
                {
                    continue;
                }
                
                try
                {
                    if (n < bytes.Count && bytes[n] == dataBlock.Footer.CommandPrefix[0])
                    {
                        n = RetrieveDataFooter(bytes, dataBlock, n);
                    }
                }
                catch (Exception)
                {
                    continue;
                }

                try
                {
					if (n < bytes.Count && bytes[n] == eventBlock.Header.CommandPrefix[0])
					{
						eventBlock = new DeltaEventBlock(new EventBlockHeader());
						blnDataBlock = false;
						n = RetrieveEventHeader(bytes, this.m_eventBlocks, eventBlock, n);
					}
					else if (n < bytes.Count && bytes[n] != 13 && bytes[n] != 10)
                    {
                        try
                        {
							if (blnDataBlock)
							{
								dataBlock.Values.Add(DecodeFloat(bytes, n));
								// Together with the loop's increment, this advances by three
								// bytes, which is one 21-bit float.
								n += 2;
							}
							else
							{
								// Four 7-bit characters give 28 bits: bit 27 is the state, bits 7
								// to 23 are whole seconds and bits 0 to 6 are hundredths. For
								// example, a stamp of (5 << 7) | 25 = 665 gives 5.25 seconds and
								// state 0.
								uint stamp = DecodeValue(bytes, n, 4);
								uint eventState = (stamp & 0x8000000) >> 0x1b;
								float fraction = (float) (stamp & 127) / 100f;
								float fsecond = (float) ((stamp & 0xffff80) >> 7) + fraction;
								EventStamp eventstamp = new EventStamp(TimeSpan.FromSeconds(fsecond), (int)eventState);
								eventBlock.EventStamps.Add(eventstamp);
								n += 3;
							}
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            if (AddErrorMessage != null)
                            {
                                AddErrorMessage(Resources.String_FileIsCorrupted, new EventArgs());
                            }
                            continue;
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                }
                catch (Exception)
                {

                }

            }

			return this.m_eventBlocks.Count > 0 || this.m_dataBlocks.Count > 0;
        }
        
        /// <summary>
        /// Skips the prefix byte and reads to the line end, then adds a leading "= and a trailing
        /// comma before parsing. The block is kept only if Parse succeeds, and a parameter-count
        /// report is the only kind raised to listeners.
        /// </summary>
        private static int RetrieveEventHeader(List<byte> bytes, List<DeltaEventBlock> blocks, DeltaEventBlock eventBlock, int index)
        {
            index++;
            String strHeader = BytesToString(bytes, ref index, new char[] { '\r', '\n' });

            CommandFormatErrorReport report;
            if (eventBlock.Header.Parse("\"=" + strHeader + ",", out report))
            {
				blocks.Add(eventBlock);
            }
            else if (report is ParameterCountErrorReport && AddErrorMessage != null)
            {
                AddErrorMessage(report.ReportText, new EventArgs());
            }

            return index;
        }

        /// <summary>
        /// Throws when the footer text does not parse; DecompressBytes catches the exception and
        /// carries on with the next byte. DeltaDataBlock sets HasFooter from the footer's Parsed
        /// event.
        /// </summary>
        private static int RetrieveDataFooter(List<byte> bytes, DeltaDataBlock dataBlock, int index)
        {
            index++;
            String strFooter = BytesToString(bytes, ref index, new char[] { '\r', '\n' });

            if (!dataBlock.Footer.Parse("*=" + strFooter + ","))
            {
                throw new Exception("Corrupt file footer, failed to parse!");
            }

            return index;
        }

        /// <summary>
        /// Each byte becomes the char with the same code. index is left on the first terminator
        /// found, or at bytes.Count, so callers resume from there.
        /// </summary>
        public static String BytesToString(List<byte> bytes, ref int index, char[] terminationChars)
        {
            String strRetVal = String.Empty;
            
            while (index < bytes.Count
                && !terminationChars.Contains((char)bytes[index]))
            {
                strRetVal += Convert.ToChar(bytes[index]).ToString();
                index++;
            }

            return strRetVal;
        }

        public static String BytesToString(List<byte> bytes)
        {
            int intIndex = 0;
            return BytesToString(bytes, ref intIndex, new char[0]);
        }

        /// <summary>
        /// Parses the header twice: the first pass only picks up a time-interval report to raise,
        /// and the second decides whether the block is kept.
        /// </summary>
        private static int RetrieveDataHeader(List<byte> bytes, List<DeltaDataBlock> blocks, DeltaDataBlock dataBlock, int index)
        {
            index++;
            String strHeader = BytesToString(bytes, ref index, new char[] { '\r', '\n' });

            CommandFormatErrorReport report;
            dataBlock.Header.Parse("!=" + strHeader, out report);
            
            if (report != null && report is HeaderTimeIntervalErrorReport && AddErrorMessage != null)
            {
                AddErrorMessage(report.ReportText, new EventArgs());
            }

            if (dataBlock.Header.Parse("!=" + strHeader, out report))
            {
                blocks.Add(dataBlock);
            }
            
            return index;
        }

        public List<DeltaDataBlock> DataBlocks
        {
            get 
            {
                return this.m_dataBlocks;
            }
        }

		public List<DeltaEventBlock> EventBlocks
		{
			get
			{
				return this.m_eventBlocks;
			}
		}

        private Exception m_DecompressError;

        /// <summary>
        /// Packs a float into 21 bits: bit 20 is the sign, bits 14 to 19 hold the exponent plus 31,
        /// and bits 0 to 13 hold the top 14 mantissa bits. For example, -3.0f (0xC0400000) has
        /// exponent 1 and mantissa bits 0x2000, which gives (32 &lt;&lt; 14) | 0x2000 | 0x100000 =
        /// 0x182000.
        /// </summary>
        public static UInt32 EncodeToFloat21(float value)
        {
            UInt32 result = 0;
            byte[] floatBytes = BitConverter.GetBytes(value);
            UInt32 floatAsInt = BitConverter.ToUInt32(floatBytes, 0);

            UInt32 strippingInt = floatAsInt;

            int exponent = (int)((strippingInt >> 23) & 0xff) - 127;
            if (exponent == -127)
            {
                result = 0; // Zero or denormal
            }
            else if (exponent < -30)
            {
                // Tiny number, scale up
                if (value < 0)
                {
                    value = -value;
                }
                // Multiplying by 2^44 turns a value with an exponent from -126 to -31 into an
                // integer below 16384, so it fits the 14 mantissa bits under exponent field 0.
                value *= (float)(Math.Pow(2, 30) * 16384);
                result = (UInt32)value;
            }
            else if (exponent > 31)
            {
                // Exponent is too big so clamp to maximum value;
                result = 0x3Fu << 14; // PQ_INFINITE;
            }
            else
            {
                result = ((UInt32)(exponent + 31)) << 14;
                result |= (UInt32)((strippingInt >> 9) & 0x00003fff);
            }
            // Restore the sign.    
            if ((floatAsInt & 0x80000000u) != 0)
            {
                result |= 0x00100000u;
            }

            return result;
        }

        public static String EncodeToFloat21Hex(float value)
        {
            UInt32 tempValue = EncodeToFloat21(value);

            // The top byte is always zero, so six hex digits of the number read high byte first.
            // Negative sign is handled by EncodeFloat21
            return tempValue.ToString("X6");
        }

        /// <summary>
        /// Each 7-bit group from 0 to 63 becomes code 48 to 111, and each group from 64 to 127
        /// becomes code 176 to 239; DecodeValue separates the two ranges at 112.
        /// </summary>
        public static String EncodeToFloat21ASCII(float value)
        {
            UInt32 tempValue = EncodeToFloat21(value);

            // Three characters of 7 bits, low bits first, as DecodeValue reads them back.
            StringBuilder chars = new StringBuilder();
            for (int i = 0; i < 3; i++, tempValue >>= 7)
            {
                UInt32 bits = tempValue & 0x7f;
                chars.Append((char)(bits < 64 ? bits + 48 : bits + 112));
            }

            // Negative sign is handled by EncodeFloat21
            return chars.ToString();
        }

        public static float DecodeFloat(List<byte> data, int index)
        {
            // Need to handle negative and positive, PQ_Infinity and tiny numbers
            // No checks on count as it will always be 3 for 21bit floats
            UInt32 value = DecodeValue(data, index, 3);
            return CompressedTo32bitFloat(value);

        }

        /// <summary>
        /// Reverses EncodeToFloat21. Field 0 scales the mantissa by 2^-44, and field 63 gives
        /// float.MaxValue for a zero mantissa or NO_VALUE otherwise, which is never negated. Any
        /// other field gives (1 + m / 16384) * 2^(field - 31), so 0x182000 has field 32 and m 8192,
        /// which gives 1.5 * 2 = 3 and then -3.
        /// </summary>
        public static float CompressedTo32bitFloat(UInt32 compressedValue)
        {
            UInt32 shiftedExp = (compressedValue >> 14) & 0x3Fu;
            UInt32 isNeg = compressedValue & 0x00100000u;
            compressedValue = compressedValue & 0x00003fff;
            float floatValue = (float)compressedValue;

            if (shiftedExp == 0)
            {
                floatValue *= (float)Math.Pow(2, -30) / 16384f;
            }
            else if (shiftedExp == 0x3fu)
            {
                if (floatValue == 0)
                {
                    floatValue = float.MaxValue;
                }
                else
                {
                    floatValue = (float)DalleRex.CommonData.LoggingFunction.NO_VALUE;
                }
            }
            else
            {
                floatValue = (1.0f + (floatValue / 16384f)) *
                                                    (float)Math.Pow(2, ((double)shiftedExp - 31));
            }

            if (isNeg != 0 && floatValue != (float)DalleRex.CommonData.LoggingFunction.NO_VALUE)
            {
                floatValue = -floatValue;
            }

            return floatValue;
        }

        // Converts from float21 encoding to Unsigned int
        private static UInt32 DecodeValue(List<byte> arBytes, int index, int count)
        {
            UInt32 value = 0;

            for (int i = (index + (count - 1)); i >= index; i--)
            {
                value <<= 7;

                if (arBytes[i] < 112)
                {
                    value |= (byte)(arBytes[i] - 48);
                }
                else
                {
                    value |= (byte)((arBytes[i] - 176) + 64);
                }
            }

            return value;
        }
    }
}
