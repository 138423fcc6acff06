using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Base of every device setting field. It keeps the current and original values as objects, a
    /// backup stack, a lock state and change events. Subclasses supply the protocol text parsing
    /// and formatting and the change comparison.
    /// </summary>
    public abstract class FieldBase : INotifyPropertyChanged, IXmlSerializable
    {
        #region Value & OriginalValue

        /// <summary>
        /// originalvalue holds the last accepted state. IsChanged compares the current value
        /// against it.
        /// </summary>
        object originalvalue;
        object currentValue;

        #endregion

        #region Field Specific Functions

        protected abstract bool OnHasChanges();
        protected abstract String OnToString();
        protected abstract bool OnParse(String strField);
        protected abstract void OnValueChanged(object newValue, object oldValue, bool isParsing);
        protected abstract bool OnValueChanging(object newValue, object oldValue, bool isParsing);


        #endregion

        #region Back/Forward Values Storage
        /// <summary>
        /// A field to track all the backup values stored.
        /// </summary>
        Stack<object> m_BackupValues = new Stack<object>();
        #endregion

        #region Constructors

        public FieldBase()
            : base()
        {
        }

        /// <summary>
        /// When a callback is given, it runs on every attempted change that differs from the
        /// current value, and its result is stored in IsValid.
        /// </summary>
        public FieldBase(FieldValidationCallback validationCallback) : this()
        {
            m_ValidationCallback = validationCallback;
        }
        #endregion

        #region Events
        public delegate void ValueChangedDelegate(object sender, ValueChangedEventsArgs<Object> e);
        public delegate void ValueChangingDelegate(object sender, ValueChangingEventsArgs<Object> e);


        public event ValueChangingDelegate ValueChanging;
        public event ValueChangedDelegate ValueChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Returns the Unedited Value of the Current Field, as generated from the Parse method.
        /// If no changes have been made to the Field, this value will equal the Value property.
        /// </summary>
        public object OriginalValue
        {
            get
            {
                return originalvalue;
            }

            set
            {
                // Setting OriginalValue raises only PropertyChanged. It bypasses the lock state,
                // the veto events and ValueChanged.
                originalvalue = value;
                NotifyPropertyChanged("OriginalValue");
            }
        }

        /// <summary>
        /// Returns the Current Value of the field. This will equal the OriginalValue when IsChanged returns False.
        /// </summary>
        public object Value
        {
            get
            {
                return currentValue;
            }

            set
            {
                // Public writes go through SetValue with vetoes honoured.
                SetValue(value, false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether changes have been made to the field. 
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return OnHasChanges();
            }
        }


        /// <summary>
        /// Tags the Field with an Priority, so decisions can be made based on the priority.
        /// </summary>
        public FieldPriority Priority { get; set; }

        /// <summary>
        /// IsValid stays false unless a validation callback is set and has run at least once.
        /// </summary>
        public bool IsValid
        {
            get;
            private set;
        }






        #endregion

        #region Methods



        /// <summary>
        /// Overwrites the OriginalValue with the Current Value, Resulting in a State where IsChanged returns false.
        /// </summary>
        public void AcceptChanges()
        {
            // OnAcceptChanges runs after OriginalValue is updated, so composite fields can accept
            // their children afterwards.
            OriginalValue = currentValue;
            this.OnAcceptChanges();
        }

        public object GetValue(bool getOriginalValue)
        {
            if (!getOriginalValue)
                return Value;
            return OriginalValue;
        }

        protected virtual void OnAcceptChanges()
        {

        }

        protected virtual void OnRejectChanges()
        {

        }

        /// <summary>
        /// Overwrites the Current Value with the OriginalValue, Resulting in a State where IsChanged returns false.
        /// </summary>
        public void RejectChanges()
        {
            // RejectChanges writes the backing field directly. No lock check is made and no
            // ValueChanging, ValueChanged or PropertyChanged event is raised.
            currentValue = originalvalue;
            this.OnRejectChanges();
        }

        protected bool HasChanges()
        {
            return (OnHasChanges());
        }

        public override string ToString()
        {
            return ToString(false);
        }

        /// <summary>
        /// Overrides base ToString method so that the FieldBase can return a string that is meaningful regardless of its underlying type
        /// </summary>
        /// <param name="changesOnly">If true, will return a string that represents only changes to the field. </param>
        /// <returns></returns>
        public string ToString(bool changesOnly)
        {
            // With changesOnly set, an unchanged field yields an empty string, so only edits are
            // written back to the device.
            if (OnHasChanges() || !changesOnly)
                return OnToString();
            else
                return string.Empty;
        }

        /// <summary>
        /// Parses a string and attempts to match with the object.
        /// </summary>
        /// <param name="strField"></param>
        /// <returns>False if Parsing fails, True otherwise.</returns>
        public bool Parse(string strField)
        {
            // m_IsParsing marks Value writes made from within OnParse. A ParseOnly lock admits
            // these writes, and the event args report them through IsParsing.
            m_IsParsing = true;
            bool result = OnParse(strField);
            m_IsParsing = false;
            return result;
        }



        /// <summary>
        /// Adds the current value to the backup stack and returns the added value.
        /// If no backup exists, it will create a new one.
        /// </summary>
        /// <returns></returns>
        public virtual object PushBackup()
        {
            // Pushes the current Value, not OriginalValue. Popping does not restore anything; the
            // caller must assign the popped value.
            this.m_BackupValues.Push(this.Value);
            return m_BackupValues.Peek();
        }

        /// <summary>
        /// Returns the Value of the Pop, or null when no Backup exists.
        /// </summary>
        /// <returns></returns>
        public virtual object PopBackup()
        {
            // An empty stack returns null rather than throwing.
            if (m_BackupValues.Count > 0)
            {
                return m_BackupValues.Pop();
            }
            return null;
        }

        /// <summary>
        /// Attempts to Pop the Backup. If successful, result will contain the value. If Pop fails, the result will contain null.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryPopBackup(out object result)
        {
            result = null;

            if (m_BackupValues.Count > 0)
            {
                result = this.PopBackup();
                return true;
            }
            return false;
        }
        #region SetValue private method
        /// <summary>
        /// This lock covers only the assignment of currentValue. The comparison and the events run
        /// outside it.
        /// </summary>
        object setValueLock = new object();

        /// <summary>
        /// Sets the Value and throws events accordingly, then checks the Validation Callbacks.
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="ignoreEventCancellation"></param>
        private void SetValue(object newValue, bool ignoreEventCancellation)
        {
            // Order: detect a real change, apply the lock state, ask the veto events, store, raise
            // ValueChanged and PropertyChanged, then validate.
            object previousValue = currentValue;

            bool isValueChanged = false;
            // Equality uses newValue.Equals, so boxed values compare by content. Setting 5 over 5
            // raises no events and runs no validation.
            if (this.Value != null && newValue != null)
            {
                if (!newValue.Equals(this.Value))
                {
                    isValueChanged = true;
                }
            }
            else if ((this.Value == null) != (newValue == null))
            {
                //Exactly one is null
                isValueChanged = true;
            }

            if (isValueChanged)
            {
                bool bAllowChange = true;
                // Frozen refuses every change. ParseOnly accepts only changes made during Parse.
                // Unlocked accepts all changes. A change refused by the lock never reaches the
                // ValueChanging handlers.
                switch (m_LockStatus)
                {
                    case FieldLockStatus.ParseOnly:
                        if (m_IsParsing == false)
                            bAllowChange = false;
                        break;
                    case FieldLockStatus.Frozen:
                        bAllowChange = false;
                        break;
                }

                if (bAllowChange)
                    bAllowChange = ValueChangingInternal(newValue, previousValue, m_IsParsing);


                // ignoreEventCancellation forces the write even after a veto or a lock refusal.
                // The public Value setter passes false.
                if (bAllowChange || ignoreEventCancellation)
                {
                    lock (setValueLock)
                    {
                        currentValue = newValue;
                    }

                    ValueChangedInternal(newValue, previousValue);

                    this.NotifyPropertyChanged("Value");
                }




                // Validation receives newValue whether or not it was stored.
                if (this.m_ValidationCallback != null)
                {
                    IsValid = m_ValidationCallback.Invoke(this, new FieldValidationArgs(newValue));
                }

                // PropertyChanged("IsChanged") is raised only while the field differs from
                // OriginalValue. Returning to the original value sends no notification.
                if (IsChanged)
                    NotifyPropertyChanged("IsChanged");

            }

        }
        #endregion

        #region ValueChangedInternal, ValueChangingInternal
        /// <summary>
        /// The object-typed ValueChanged fires first, then the subclass hook that raises the typed
        /// event.
        /// </summary>
        private void ValueChangedInternal(object newValue, object oldValue)
        {
            if (ValueChanged != null)
                ValueChanged(this, new ValueChangedEventsArgs<Object>(this, oldValue, newValue, m_IsParsing));

            OnValueChanged(newValue, oldValue, m_IsParsing);
        }

        /// <summary>
        /// The typed ValueChanging handlers are asked first. The object-typed event is still raised
        /// afterwards, and both must leave AllowChange true.
        /// </summary>
        private bool ValueChangingInternal(object newValue, object oldValue, bool isParsing)
        {
            bool bAllowChange = OnValueChanging(newValue, oldValue, isParsing);
            ValueChangingEventsArgs<Object> args = new ValueChangingEventsArgs<Object>(this, oldValue, newValue, isParsing);
            if (ValueChanging != null)
                ValueChanging(this, args);

            return (bAllowChange && args.AllowChange);
        }
        #endregion

        #region Property Changed support

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        #region FieldChange Locking Implementation

        FieldLockStatus m_LockStatus = FieldLockStatus.Unlocked;

        FieldValidationCallback m_ValidationCallback;

        bool m_IsParsing;

        object m_LockObject = null;
        bool m_BreakOnChange = false;

        /// <summary>
        /// Any key may lock an unlocked field. Only the key that currently holds the lock, compared
        /// by reference, may change or release it. Unlocked clears the holder, and the method
        /// returns false while another key holds the lock.
        /// </summary>
        private bool ChangeLock(object key, FieldLockStatus status)
        {
            if (m_LockObject == null || key == m_LockObject)
            {
                switch (status)
                {
                    case FieldLockStatus.Unlocked:
                        m_LockObject = null;
                        break;
                    case FieldLockStatus.ParseOnly:
                    case FieldLockStatus.Frozen:
                    default:
                        m_LockObject = key;
                        break;
                }
                m_LockStatus = status;
                return true;
            }
            return false;
        }


        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return (null);
        }

        /// <summary>
        /// The element text is fed through Parse, so it must be in the device's text format.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            string str = reader.ReadElementContentAsString();

            Parse(str);
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes the full protocol text (changesOnly false), which is the same form ReadXml
            // parses, as element text, so characters such as '&' and '<' are escaped.
            writer.WriteString(ToString(false));
        }

        #endregion
    }
}
