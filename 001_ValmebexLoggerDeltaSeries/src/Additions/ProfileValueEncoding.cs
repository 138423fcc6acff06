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
                // Six hex digits read as one number, high byte first, as EncodeToFloat21Hex writes
                // them.
                UInt32 ivalue = UInt32.Parse(characters.Substring(charofs, 6), System.Globalization.NumberStyles.HexNumber);
                result.Add(DeltaFile.CompressedTo32bitFloat(ivalue));
            }
            return result.ToArray();
        }
    }
}
