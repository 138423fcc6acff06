/*
 * Saves and restores a DeltaCommand's field values as XML attributes of a single element, through
 * extension methods. Both directions use reflection to find the command's public properties whose
 * type is a field, and use each property's name as the attribute name. Values travel as field
 * text, written with ToString(false) and read back with the field's Parse.
 */
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
	public static class CommandSerialization
	{
		#region SerializableFieldInfo private class

		private class SerializableFieldInfo
		{
			public string Name
			{
				get;
				set;
			}

			public FieldBase Field
			{
				get;
				set;
			}

			public SerializableFieldInfo(string name, FieldBase field)
			{
				Name = name;
				Field = field;
			}
		}

		#endregion

		#region Serialization Methods

		/// <summary>
		/// Writes one element with an attribute per field property. For example, a Totaliser gets
		/// attributes such as CurrentValueA and TCALB.
		/// </summary>
		public static void SerializeToXml(this DeltaCommand command,
			string elementName, XmlWriter writer)
		{
			List<SerializableFieldInfo> serializableFieldObjects = GetSerializableFieldObjects(command);
			writer.WriteStartElement(elementName);
			foreach (SerializableFieldInfo field in serializableFieldObjects)
			{
				writer.WriteAttributeString(field.Name, field.Field.ToString(false));
			}
			writer.WriteEndElement();
		}

		public static bool DeserializeFromXml(this DeltaCommand command, XmlReader reader)
		{
			// Read will return FALSE when there are no more nodes.
			if (reader.NodeType == XmlNodeType.None)
			{
				reader.Read();
			}
			if (reader.NodeType == XmlNodeType.Element)
			{
				// Attributes are matched by local name. Unknown attributes are skipped, and fields
				// with no attribute keep their current values. Changes are not accepted here.
				Dictionary<string, SerializableFieldInfo> serializableFieldObjects =
					GetSerializableFieldObjects(command).ToDictionary(p => p.Name);
				if (reader.MoveToFirstAttribute())
				{
					do
					{
						if (serializableFieldObjects.ContainsKey(reader.LocalName))
						{
							SerializableFieldInfo fieldInfo = serializableFieldObjects[reader.LocalName];
							fieldInfo.Field.Parse(reader.Value);
						}
					} while (reader.MoveToNextAttribute());
				}
				// True means an element was found, not that every attribute parsed; the results of
				// the field Parse calls are ignored.
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion

		#region GetSerializableObject

		/// <summary>
		/// Takes only properties typed as FieldBase or a subtype, so plain properties such as
		/// TransmitSetUp.PhoneNumber are not saved.
		/// </summary>
		private static List<SerializableFieldInfo> GetSerializableFieldObjects(DeltaCommand command)
		{
			List<SerializableFieldInfo> serializableFieldObjects = new List<SerializableFieldInfo>();
			
			foreach (PropertyInfo item in command.GetType().GetProperties())
			{
				if (typeof(FieldBase).IsAssignableFrom(item.PropertyType))
				{
					serializableFieldObjects.Add(new SerializableFieldInfo(
						item.Name, (FieldBase)item.GetValue(command, null)));
				}
			}
			return serializableFieldObjects;
		}

		#endregion
	}
}
