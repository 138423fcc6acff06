using System;
using System.Collections.Generic;
using System.Text;

namespace Valmebex.Logger.DeltaSeries.Additions
{
    public class ProfileValueEncoding
    {
        public static string EncodeValues(IEnumerable<float> values)
        {
            StringBuilder result = new StringBuilder();
            foreach (float value in values)
            { 
                result.Append(DeltaFile.EncodeToFloat21Hex(value));
            }
            return result.ToString();
        }

        public static string EncodeValue(float value)
        { 
            return DeltaFile.EncodeToFloat21Hex(value);
        }

        /// <summary>
        /// Reads six hex characters per value, the first pair as the high byte; trailing characters
        /// short of six are ignored.
        /// </summary>
        public static float[] DecodeValues(string characters)
        { 
            List<float> result = new List<float>();
            for (int charofs = 0; charofs + 5 < characters.Length; charofs += 6)
            {
                List<byte> valueBytes = new List<byte>();
                valueBytes.Add(byte.Parse(characters.Substring(charofs, 2), System.Globalization.NumberStyles.HexNumber));
                valueBytes.Add(byte.Parse(characters.Substring(charofs + 2, 2), System.Globalization.NumberStyles.HexNumber));
                valueBytes.Add(byte.Parse(characters.Substring(charofs + 4, 2), System.Globalization.NumberStyles.HexNumber));
                // The first hex pair lands in the highest of the three bytes, as EncodeToFloat21Hex
                // writes it.
                valueBytes.Reverse();
                valueBytes.Add(0);
                UInt32 ivalue = BitConverter.ToUInt32(valueBytes.ToArray(), 0);
                result.Add(DeltaFile.CompressedTo32bitFloat(ivalue));
            }
            return result.ToArray();
        }
    }
}
