/*
 * Base for commands whose values live in an ordered field collection. Parsing runs under a
 * per-instance lock: the subclass's OnParse fills the fields, then all fields are rolled back on
 * failure. On success they are optionally accepted and the Parsed event is raised. Fields added to
 * or removed from the collection are hooked or unhooked, so any field value change raises
 * HasChangesChanged. TryParse checks text against a fresh instance without changing this one.
 */
using System;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Fields;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace Valmebex.Logger.DeltaSeries.Commands
{
	#region Base Command

	public abstract class BaseCommand : INotifyPropertyChanged
	{
		/// <summary>
		/// Serializes whole parses on one instance, so IsParsing and the accept or reject step of
		/// two calls cannot interleave.
		/// </summary>
		private object parseLock = new object();
		
		[XmlIgnore]
		public FieldCollection Fields
		{
			get
			{
				return m_Fields;
			}
			set
			{
				m_Fields = value;
			}
		}
		private FieldCollection m_Fields = new FieldCollection();

		public event EventHandler<CommandParsedEventArgs> Parsed;

		public event EventHandler HasChangesChanged;

		protected bool IsParsing
		{
			get
			{
				return m_IsParsing;
			}
			private set
			{
				m_IsParsing = value;
				NotifyPropertyChanged("IsParsing");
			}
		}
		private bool m_IsParsing;

		protected abstract bool OnParse(string strCommand, out CommandFormatErrorReport error);

		/// <summary>
		/// Subscribing here, before subclass constructors add their fields, means every field added
		/// later is hooked to Field_ValueChanged.
		/// </summary>
		public BaseCommand()
		{
			Fields.FieldAdded += new EventHandler<FieldsChangedEventArgs>(m_Fields_FieldAdded);
			Fields.FieldRemoved += new EventHandler<FieldsChangedEventArgs>(m_Fields_FieldRemoved);
		}

		/// <summary>
		/// Fields are paired by position and copied as text through ToString(false) and Parse. A
		/// pair whose types differ is skipped, and the loop runs over this command's own field
		/// count.
		/// </summary>
		public void CopyFrom(BaseCommand sourceCommand)
		{
			for (int i = 0; i < Fields.Count; i++)
			{
				if (Fields[i].GetType() == sourceCommand.Fields[i].GetType())
				{
					Fields[i].Parse(sourceCommand.Fields[i].ToString(false));
				}
			}
		}

		public void AcceptChanges()
		{
			foreach (FieldBase field in Fields)
			{
				field.AcceptChanges();
			}
		}

		public void RejectChanges()
		{
			Fields.ForEach(field => { field.RejectChanges(); });
		}

		public bool TryParse(string strCommand, out CommandFormatErrorReport error)
		{
			// Parses into a new instance of the same type, so this command's values stay
			// unchanged. A numbered or channel command's instance is built with its own number or
			// channel; other types need a public constructor that can be called with no arguments.
			object[] arguments = this is NumberedCommand ? new object[] { ((NumberedCommand)this).Number }
				: this is ChannelIndexCommand ? new object[] { ((ChannelIndexCommand)this).ChannelIndex } : new object[0];
			DeltaCommand newInstance = (DeltaCommand)System.Activator.CreateInstance(GetType(),
				BindingFlags.OptionalParamBinding | BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance, null, arguments, null);
			error = new ValidCommandReport();
			// Only validity reaches the caller; the parsed values stay on the discarded instance.
			return newInstance.Parse(strCommand, out error, acceptChanges: true);
		}

		public bool Parse(string strCommand)
		{
			return Parse(strCommand, true);
		}

		public bool Parse(string strCommand, bool acceptChanges)
		{
			CommandFormatErrorReport error;
			return Parse(strCommand, out error, acceptChanges);
		}

		public bool Parse(string strCommand, out CommandFormatErrorReport error)
		{
			return Parse(strCommand, out error, true);
		}

		/// <summary>
		/// On failure, RejectChanges rolls back every field, including any that OnParse had already
		/// set before it stopped. On success, the new values are accepted only when acceptChanges
		/// is true; otherwise they are left pending for a later AcceptChanges or RejectChanges.
		/// Parsed is raised while the lock is still held.
		/// </summary>
		private bool Parse(string strCommand, out CommandFormatErrorReport error, bool acceptChanges)
		{
			lock (parseLock)
			{
				IsParsing = true;
				bool valid = OnParse(strCommand, out error);
				if (!valid)
				{
					RejectChanges();
				}
				else
				{
					if (acceptChanges)
					{
						AcceptChanges();
					}
					if (Parsed != null)
					{
						Parsed(this, new CommandParsedEventArgs());
					}
				}
				IsParsing = false;
				return valid;
			}
		}

		/// <summary>
		/// Raised on every field value change, without checking whether HasChanges actually
		/// flipped.
		/// </summary>
		protected void FireHasChangesEvent()
		{
			if (HasChangesChanged != null)
			{
				HasChangesChanged(this, EventArgs.Empty);
			}
		}

		private void Field_ValueChanged(object sender, ValueChangedEventsArgs<object> e)
		{
			FireHasChangesEvent();
		}

		private void m_Fields_FieldRemoved(object sender, FieldsChangedEventArgs e)
		{
			e.OldField.ValueChanged -=
				new FieldBase.ValueChangedDelegate(Field_ValueChanged);
		}

		private void m_Fields_FieldAdded(object sender, FieldsChangedEventArgs e)
		{
			e.NewField.ValueChanged +=
				new FieldBase.ValueChangedDelegate(Field_ValueChanged);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if(PropertyChanged != null)
			{
				var args = new PropertyChangedEventArgs(propertyName);
				PropertyChanged(this, args);
			}
		}
	}

	#endregion
}
