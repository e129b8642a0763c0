/*
 * Edits image-brush settings in the property grid as one rectangle string. The rectangle's
 * location is RepeatBlockCenter and its size is RepeatBlockSize, while TransparentColor is carried
 * over from the current value. ConvertFrom parses that string with the Rectangle converter and
 * routes the result through CreateInstance, which builds a new value from a (Color, Size, Point)
 * constructor. ConvertTo produces the string form, or the shortest of three constructor shapes for
 * code serialization. GetProperties limits the expandable view to the three properties.
 */
using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using Renvaren.UIElements;

namespace Renvaren.UIElements.Design
{
	public class ImageBrushPropertiesConverter : TypeConverter
	{

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
			{
				return base.ConvertFrom(context, culture, value);
			}
			TypeConverter rectTypeConverter = TypeDescriptor.GetConverter(typeof(Rectangle));
			// The Rectangle converter handles the culture's list format. X and Y become the
			// center, Width and Height the size.
			Rectangle boundsValue = (Rectangle)rectTypeConverter.ConvertFromString(context, culture, text);

			Hashtable propertyValues = new Hashtable();
				
			// The text carries no color, so Transparent is used unless the current value can be
			// read.
			object transColor = Color.Transparent;
			if (context != null)
			{
				// The property currently being edited is read so its TransparentColor survives a
				// text edit.
				object obj = context.PropertyDescriptor.GetValue(context.Instance);
				PropertyDescriptor desc = TypeDescriptor.GetProperties(obj )["TransparentColor"];
				if (desc != null)
				{
					transColor = desc.GetValue(obj);
				}
			}
			propertyValues["TransparentColor"] = transColor;
			propertyValues["RepeatBlockCenter"] = boundsValue.Location;
			propertyValues["RepeatBlockSize"] = boundsValue.Size;

			// CreateInstance throws when context is null, so text can only be parsed inside a
			// designer context.
			return CreateInstance(context, propertyValues);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (value != null)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);
				// All three values are read before the destination check because every branch
				// below uses them.
				Color color = (Color)properties["TransparentColor"].GetValue(value);
				Size size = (Size)properties["RepeatBlockSize"].GetValue(value);
				Point location = (Point)properties["RepeatBlockCenter"].GetValue(value);
				if (destinationType == typeof(string))
				{
					TypeConverter rect = TypeDescriptor.GetConverter(typeof(Rectangle));
					// This reverses ConvertFrom: center (10, 20) with size 30x40 becomes the
					// rectangle text for 10, 20, 30, 40.
					return rect.ConvertToString(context, culture, new Rectangle(location, size));
				}
				else if (destinationType == typeof(InstanceDescriptor))
				{
					Type[] argsTypes = null;
					object[] args = null;

					// An empty size together with a center of (-1, -1) selects the color-only
					// constructor. For example, Red with size 0x0 at (-1, -1) gives a call with
					// Red alone.
					if (size == new Size(0, 0) && location == new Point(-1, -1))
					{
						argsTypes = new Type[] { typeof(Color) };
						args = new object[] { color };
					}
					else if (color.IsEmpty || color == Color.Transparent)
					{
						// An empty or Transparent color is left out, giving a constructor of
						// (size, location).
						argsTypes = new Type[] { typeof(System.Drawing.Size), typeof(System.Drawing.Point) };
						args = new object[] { size, location };
					}
					else
					{
						// In every other case all three values are passed.
						argsTypes = new Type[] { typeof(Color), typeof(System.Drawing.Size), typeof(System.Drawing.Point) };
						args = new object[] { color, size, location };
					}
					Type type = value.GetType();
					if (argsTypes != null && args != null)
					{
						// If the value's type lacks the chosen constructor, the base conversion is
						// used.
						ConstructorInfo constructor = type.GetConstructor(argsTypes);
						if (constructor != null)
						{
							return new InstanceDescriptor(constructor, args);
						}
					}
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			if (propertyValues == null)
			{
				throw new ArgumentNullException("propertyValues");
			}
			// The constructor order is Color, Size, Point, which differs from the key order used
			// in ConvertFrom.
			Type[] argsTypes = new Type[] { typeof(Color), typeof(System.Drawing.Size), typeof(System.Drawing.Point) };
			object[] args = new object[] { propertyValues["TransparentColor"], propertyValues["RepeatBlockSize"], 
				propertyValues["RepeatBlockCenter"] };
			object obj = TypeDescriptor.CreateInstance(context, context.PropertyDescriptor.PropertyType, argsTypes, args);
			// When no new instance is produced, the current value is kept so the edit does not
			// clear the property.
			if (obj == null)
			{
				obj = context.PropertyDescriptor.GetValue(context.Instance);
			}
			return obj;
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (value != null)
			{
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, attributes);
				PropertyDescriptor desc = props["TransparentColor"];
				// Only these three sub-properties are exposed; every other property of the value
				// is hidden when it is expanded.
				props = new PropertyDescriptorCollection(new PropertyDescriptor[] {	desc, props["RepeatBlockCenter"],
																					props["RepeatBlockSize"]});
				// Sort fixes the display order instead of alphabetical.
				props = props.Sort(new string[] { "TransparentColor", "RepeatBlockCenter", "RepeatBlockSize" });
				return props;
			}
			return base.GetProperties(context, value, attributes);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

	}
}
