using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace Renvaren.UIElements
{
	/// <summary>
	/// An object that reads and writes itself as one XML element.
	/// </summary>
	public interface IUISerializable
	{
		void ReadXml(UIReader reader);
		void WriteXml(UIWriter writer, string name);
	}

	/// <summary>
	/// Writes objects as XML: an element per object, its [XmlAttribute] properties as attributes and
	/// its IUISerializable content properties as child elements.
	/// </summary>
	public class UIWriter
	{
		public UIWriter(XmlWriter writer)
		{
			m_writer = writer;
		}

		/// <summary>Writes source as element name; with writeType its type goes in a Type attribute for the reader to create it.</summary>
		public void WriteProperties(string name, object source, bool writeType)
		{
			m_writer.WriteStartElement(name);
			if (writeType)
				m_writer.WriteAttributeString(TypeAttribute, source.GetType().FullName);
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(source);
			foreach (PropertyDescriptor p in props)
			{
				string attr = UIReader.AttributeName(p);
				if (attr == null || p.SerializationVisibility == DesignerSerializationVisibility.Hidden ||
					!p.Converter.CanConvertFrom(typeof(string)) || !p.ShouldSerializeValue(source))
					continue;
				object value = p.GetValue(source);
				if (value != null)
					m_writer.WriteAttributeString(attr, p.Converter.ConvertToInvariantString(value));
			}
			foreach (PropertyDescriptor p in props)
			{
				IUISerializable child = UIReader.ContentValue(p, source);
				if (child != null)
					child.WriteXml(this, p.Name);
			}
			m_writer.WriteEndElement();
		}

		/// <summary>Writes list as element name holding an itemElementName element per item; an empty list is left out unless writeEmpty.</summary>
		public void WriteCollection(IList list, string name, string itemElementName, bool writeEmpty)
		{
			if (list.Count == 0 && !writeEmpty)
				return;
			m_writer.WriteStartElement(name);
			foreach (object item in list)
			{
				IUISerializable s = item as IUISerializable;
				if (s != null)
					s.WriteXml(this, itemElementName);
				else
					WriteProperties(itemElementName, item, true);
			}
			m_writer.WriteEndElement();
		}

		internal const string TypeAttribute = "Type";
		private XmlWriter m_writer;
	}

	/// <summary>
	/// Reads what UIWriter writes.
	/// </summary>
	public class UIReader
	{
		public UIReader(XmlReader reader)
		{
			m_reader = reader;
		}

		/// <summary>
		/// Reads the current element into target: attributes into [XmlAttribute] properties, child elements
		/// into IUISerializable content properties of that name. Properties in exclude (or not in include,
		/// when given) are left alone.
		/// </summary>
		public void ReadProperties(object target, string[] include, string[] exclude)
		{
			m_reader.MoveToContent();
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(target);
			List<KeyValuePair<PropertyDescriptor, object>> values = new List<KeyValuePair<PropertyDescriptor, object>>();
			foreach (PropertyDescriptor p in props)
			{
				string attr = AttributeName(p);
				string text = attr == null ? null : m_reader.GetAttribute(attr);
				if (text != null && !p.IsReadOnly && Wanted(p.Name, include, exclude))
				{
					object value = p.Converter.ConvertFromString(new PropertyContext(target, p), CultureInfo.InvariantCulture, text);
					p.SetValue(target, value);
					values.Add(new KeyValuePair<PropertyDescriptor, object>(p, value));
				}
			}
			// A setter may have limited its value by a property set after it (Value by Maximum): set those again.
			foreach (KeyValuePair<PropertyDescriptor, object> v in values)
			{
				if (!Equals(v.Key.GetValue(target), v.Value))
					v.Key.SetValue(target, v.Value);
			}
			if (m_reader.IsEmptyElement)
			{
				m_reader.Read();
				return;
			}
			m_reader.Read();
			while (m_reader.MoveToContent() == XmlNodeType.Element)
			{
				PropertyDescriptor p = props.Find(m_reader.LocalName, false);
				IUISerializable child = p == null || !Wanted(p.Name, include, exclude) ? null : ContentValue(p, target);
				if (child != null)
					child.ReadXml(this);
				else
					m_reader.Skip();
			}
			m_reader.ReadEndElement();
		}

		/// <summary>Reads the current element's itemElementName children, each as a new item of the type it names, into list.</summary>
		public void ReadCollection(IList list, string itemElementName)
		{
			m_reader.MoveToContent();
			if (m_reader.IsEmptyElement)
			{
				m_reader.Read();
				return;
			}
			m_reader.Read();
			while (m_reader.MoveToContent() == XmlNodeType.Element)
			{
				Type t = m_reader.LocalName == itemElementName ? FindType(m_reader.GetAttribute(UIWriter.TypeAttribute)) : null;
				if (t == null)
				{
					m_reader.Skip();
					continue;
				}
				object item = Activator.CreateInstance(t);
				list.Add(item);
				IUISerializable s = item as IUISerializable;
				if (s != null)
					s.ReadXml(this);
				else
					ReadProperties(item, null, null);
			}
			m_reader.ReadEndElement();
		}

		internal static string AttributeName(PropertyDescriptor p)
		{
			XmlAttributeAttribute a = (XmlAttributeAttribute)p.Attributes[typeof(XmlAttributeAttribute)];
			if (a == null)
				return null;
			return string.IsNullOrEmpty(a.AttributeName) ? p.Name : a.AttributeName;
		}

		/// <summary>The value of a content-serialized property when it serializes itself, else null.</summary>
		internal static IUISerializable ContentValue(PropertyDescriptor p, object owner)
		{
			if (p.SerializationVisibility != DesignerSerializationVisibility.Content || !typeof(IUISerializable).IsAssignableFrom(p.PropertyType))
				return null;
			return (IUISerializable)p.GetValue(owner);
		}

		private static bool Wanted(string name, string[] include, string[] exclude)
		{
			return (include == null || Array.IndexOf(include, name) >= 0) && (exclude == null || Array.IndexOf(exclude, name) < 0);
		}

		private static Type FindType(string name)
		{
			if (name == null)
				return null;
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null)
					return t;
			}
			return null;
		}

		private XmlReader m_reader;

		/// <summary>Tells a converter the property it converts for, as converters written for the designer expect.</summary>
		private class PropertyContext : ITypeDescriptorContext
		{
			public PropertyContext(object instance, PropertyDescriptor p)
			{
				m_instance = instance;
				m_property = p;
			}

			public IContainer Container { get { return null; } }
			public object Instance { get { return m_instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return m_property; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type serviceType) { return null; }

			private object m_instance;
			private PropertyDescriptor m_property;
		}
	}
}
