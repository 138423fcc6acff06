/*
 * Holds a boolean written as a single letter: "E" for true and "N" for false. Parsing accepts only
 * those exact upper-case letters. Any other text returns false and leaves Value unchanged.
 */
namespace Valmebex.Logger.DeltaSeries.Fields
{   
    public class FieldEcoFlag : Field<bool>
    {
        #region Construction

        public FieldEcoFlag()
        {
        }

        #endregion

        #region Overrides

        protected override bool OnParse(string strField)
        {
            switch (strField)
            {
                case "N":
                    Value = false;
                    return true;
                case "E":
                    Value = true;
                    return true;
            }
            return false;
        }

        protected override string OnToString()
        {
            return Value ? "E" : "N";
        }
        #endregion
    }
}
