/*
 * Keeps an ordered list of fields and relays each member's value changes as one FieldValueChanged
 * event. The constructor hooks the collection's own handlers onto FieldAdded and FieldRemoved, so
 * adding a field subscribes to its untyped ValueChanged event and removing its last occurrence
 * unsubscribes. Every mutation goes through Add, Insert or Remove to keep that wiring in step. Add
 * skips a field already held, while Insert allows duplicates but raises FieldAdded only for a
 * field not yet present.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldCollection : IList<FieldBase>
    {
        /// <summary>
        /// Backing list in insertion order; the same field can appear more than once, through
        /// Insert.
        /// </summary>
        List<FieldBase> m_Fields = new List<FieldBase>();

        #region Events
        public FieldCollection()
        {
            // Subscribed here first, so these handlers run before any outside FieldAdded or
            // FieldRemoved subscriber and do the ValueChanged wiring.
            FieldAdded += new EventHandler<FieldsChangedEventArgs>(FieldCollection_FieldAdded);
            FieldRemoved += new EventHandler<FieldsChangedEventArgs>(FieldCollection_FieldRemoved);
        }

        public event EventHandler<FieldsChangedEventArgs> FieldAdded;
        public event EventHandler<FieldsChangedEventArgs> FieldRemoved;
        public event EventHandler<FieldValueChangedEventArgs> FieldValueChanged;

        #endregion
        #region Linq Methods

        public FieldBase Find(Predicate<FieldBase> match)
        {
            return m_Fields.Find(match);
        }

        public void ForEach(Action<FieldBase> action)
        {
            m_Fields.ForEach(action);
        }
        #endregion Linq Methods

        #region ICollection<FieldBase> Members

        public void Add(FieldBase item)
        {
            // A field already held is ignored, so it is never subscribed twice and no second
            // FieldAdded fires.
            if (!m_Fields.Contains(item))
            {
                m_Fields.Add(item);
                if (FieldAdded != null)
                    FieldAdded(this, new FieldsChangedEventArgs(item, null));
            }
        }

        public void Clear()
        {
            // Iterates a snapshot, because Remove changes m_Fields and would break enumeration of
            // the live list; going through Remove also raises FieldRemoved, which unhooks each
            // field.
            foreach (FieldBase field in m_Fields.ToList())
            {
                this.Remove(field);
            }
        }

        public bool Contains(FieldBase item)
        {
            return m_Fields.Contains(item);
        }

        public void CopyTo(FieldBase[] array, int arrayIndex)
        {
            m_Fields.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_Fields.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(FieldBase item)
        {
            if (m_Fields.Contains(item))
            {
                m_Fields.Remove(item);

                // FieldRemoved fires only once no occurrence is left, as FieldAdded fires only for
                // the first, so a field inserted twice keeps its ValueChanged wiring.
                if (!m_Fields.Contains(item) && FieldRemoved != null)
                    FieldRemoved(this, new FieldsChangedEventArgs(null, item));
                return true;
            }
            return false;
        }

        #endregion

        #region IEnumerable<FieldBase> Members

        public IEnumerator<FieldBase> GetEnumerator()
        {
            return m_Fields.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_Fields.GetEnumerator();
        }

        #endregion

        #region IList<FieldBase> Members

        public int IndexOf(FieldBase item)
        {
            return m_Fields.IndexOf(item);
        }

        public void Insert(int index, FieldBase item)
        {
            // Checked before inserting: a second copy of a held field is placed but raises no
            // FieldAdded, matching Remove, which unhooks only once the last copy goes.
            bool isNewField = !m_Fields.Contains(item);
            m_Fields.Insert(index, item);

            if (isNewField && (FieldAdded != null))
                FieldAdded(this, new FieldsChangedEventArgs(item, null));

        }

        public void RemoveAt(int index)
        {
            // An index at or past Count is ignored instead of throwing; Remove then drops the
            // first occurrence of that field.
            if (m_Fields.Count > index)
            {
                this.Remove(m_Fields[index]);
            }
        }

        public FieldBase this[int index]
        {
            get
            {
                return m_Fields[index];
            }
            set
            {
                // The new field takes the old one's place.
                this.RemoveAt(index);
                this.Insert(index, value);
            }
        }

        #endregion

        #region Event Wire-Ups

        void FieldCollection_FieldRemoved(object sender, FieldsChangedEventArgs e)
        {
            // A new delegate over the same target and method compares equal, so this removes the
            // subscription made in FieldCollection_FieldAdded.
            e.OldField.ValueChanged -= new FieldBase.ValueChangedDelegate(Field_ValueChanged);
        }

        void FieldCollection_FieldAdded(object sender, FieldsChangedEventArgs e)
        {
            e.NewField.ValueChanged += new FieldBase.ValueChangedDelegate(Field_ValueChanged);
        }

        void Field_ValueChanged(object sender, ValueChangedEventsArgs<object> e)
        {
            // Forwards with the collection as sender; the originating field travels as
            // ChangedField.
            if (FieldValueChanged != null)
                FieldValueChanged(this, new FieldValueChangedEventArgs(e.Field, e.NewValue, e.OldValue));
        }

        #endregion Event Wire-Ups
    }
}
