/*
 * Starts as FixedWidth, accepted as the original value, and writes the enum as its integer.
 */
using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Defines the "OS" field of the Alarm Function Command
    /// </summary>
    public class FieldProfileType : Field<ProfileFlagType>
    {
        #region Construction

        public FieldProfileType()
        {
            this.Value = ProfileFlagType.FixedWidth;

            AcceptChanges();
        }

        #endregion

        #region Overriden protected methods

        protected override string OnToString()
        {
            return ((int)Value).ToString();
        }

        protected override bool OnParse(string strField)
        {
            try
            {
                // Enum.Parse accepts either a member name or a number. A number with no defined
                // member still parses, so "7" stores the value 7. Text that Enum.Parse rejects
                // resets Value to FixedWidth and makes the method return false.
                object parsed = Enum.Parse(typeof(ProfileFlagType), strField);
                if (parsed != null)
                {
                    if (parsed is ProfileFlagType)
                    {
                        this.Value = (ProfileFlagType)parsed;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // The field requested is not present, set the deaufout
                this.Value = ProfileFlagType.FixedWidth;
            }
            return false;
        }

        #endregion
    }
}
