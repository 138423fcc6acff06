using System;
using System.Collections.Generic;
using System.Linq;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Row of tri-state flags, each held in its own FieldFlag. The array in Value is a snapshot
    /// rebuilt from the flags.
    /// </summary>
    public class FieldMultiFlag : Field<bool?[]>
    {
        List<FieldFlag> flags;
        
        public List<FieldFlag> Flags
        {
            get { return flags; }
        }
        
        public FieldMultiFlag(int FlagCount)
        {
            flags = new List<FieldFlag>();
            for (int i = 0; i < FlagCount; i++)
            {
                FieldFlag newFlag = new FieldFlag();
                // Each flag's change rebuilds the snapshot, so edits made through the indexer keep
                // Value in step.
                newFlag.ValueChanged += new Field<bool?>.ValueChangedDelegate(flag_ValueChanged);
                flags.Add(newFlag);
            }
            // base.Value is used because the hiding setter below copies into the flags rather than
            // storing the array.
            base.Value = ToBoolArray();
            AcceptChanges();
        }

        /// <summary>
        /// Sets the defined flags by position; undefined entries are left unchanged.
        /// </summary>
        public new bool?[] Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                lock (fieldLock)
                {
                    // fieldsUpdating suppresses the per-flag rebuilds while many flags are
                    // written. One rebuild follows at the end.
                    fieldsUpdating = true;
                    for (int i = 0; i < flags.Count; i++)
                    {
                        // Array entries past Flags.Count are ignored, and a shorter array touches
                        // only the leading flags. A null entry leaves its flag as is. For example,
                        // {true, null} on three flags changes only flag 0.
                        if (i >= value.Length)
                            break;
                        if (value[i] != null)
                        {
                            flags[i].Value = value[i].Value;
                        }
                    }

                    fieldsUpdating = false;
                    base.Value = ToBoolArray();

                    NotifyPropertyChanged("Value");
                }

            }
        }
        private bool?[] ToBoolArray()
        {
            List<bool?> results = new List<bool?>();
            foreach (FieldFlag flag in flags)
            {
                results.Add(flag.Value);
            }
            return results.ToArray();
        }
        private object fieldLock = new object();
        #region Overloaded Methods

        /// <summary>
        /// Change state comes from the children, because arrays compare by reference.
        /// </summary>
        protected override bool OnHasChanges()
        {
            foreach (FieldFlag flag in flags)
            {
                if (flag.IsChanged)
                    return true;
            }
            return false;
        }
        protected override string OnToString()
        {
            string strFlags = string.Empty;
            // One digit per flag, in order. For example, {true, false, null} becomes "102".
            flags.ForEach(flag => { strFlags += flag.ToString(false); });
            return (strFlags);
        }
        /// <summary>
        /// Parses each flag by its position. If a flag fails to Parse, Parse will return false,
        /// but will still parse flags up to the point where the failure occured.
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        protected override bool OnParse(string strField)
        {
            // Reads one character per flag from the start, so a shorter string updates only the
            // leading flags, and characters past the last flag are ignored. Flags parsed before a
            // failure keep their new values.
            for (int i = 0; i < strField.Length && i < flags.Count; i++)
            {
                if (!flags[i].Parse(strField.Substring(i, 1)))
                    return false;
            }
            base.Value = ToBoolArray();
            return true;
        }

        /// <summary>
        /// Runs after the base has stored the snapshot, so the child flags follow the array's
        /// accept or reject.
        /// </summary>
        protected override void OnAcceptChanges()
        {
            flags.ForEach(flag => { flag.AcceptChanges(); });
        }

        protected override void OnRejectChanges()
        {
            flags.ForEach(flag => { flag.RejectChanges(); });
        }
        #endregion

        #region Linq Type Methods

        public FieldFlag this[int i]
        {
            get
            {
                return flags[i];
            }
        }

        #endregion

        void flag_ValueChanged(object sender, ValueChangedEventsArgs<bool?> e)
        {
            if (fieldsUpdating == false)
            {
                // A single flag edit outside the bulk setter refreshes the snapshot and notifies
                // listeners.
                base.Value = ToBoolArray();
                NotifyPropertyChanged("Value");
            }
        }

        bool fieldsUpdating = false;
    }
}
