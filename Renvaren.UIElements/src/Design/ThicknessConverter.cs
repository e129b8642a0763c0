/*
 * Converts Thickness values in the designer: to and from "left, top, right, bottom" text built on
 * the culture's list separator, and to an InstanceDescriptor for code serialization. It also
 * rebuilds a value from the expanded sub-properties All, Left, Top, Right and Bottom.
 * CreateInstance compares the edited All with the current value's All to decide between a uniform
 * thickness and per-side values. Parsing and CreateInstance both create the result through
 * TypeDescriptor using the edited property's type.
 */
using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using Renvaren.UIElements;

namespace Renvaren.UIElements.Design
{
	public class ThicknessConverter : TypeConverter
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
			// Text that is empty or only whitespace yields null, not a thickness.
			text = text.Trim();
			if (text.Length == 0)
			{
				return null;
			}
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			if (culture == null)
			{
				culture = CultureInfo.CurrentCulture;
			}
			// Only the first character of the list separator is used to split. Under en-US, "1, 2,
			// 3, 4" splits on ',' and the int converter accepts the leading spaces.
			char separator = culture.TextInfo.ListSeparator[0];
			string[] separated = text.Split(separator);
			int[] values = new int[separated.Length];
			TypeConverter intTypeConverter = TypeDescriptor.GetConverter(typeof(int));
			for (int i = 0; i < values.Length; i++)
			{
				// Every part is parsed before the count is checked, so a non-numeric part throws
				// from the int converter first.
				values[i] = (int)intTypeConverter.ConvertFromString(context, culture, separated[i]);

			}
			// Exactly four numbers are required; for example "1, 2, 3" is rejected here.
			if (values.Length != 4)
			{
				throw new ArgumentException(string.Format("Parse of Text(\"{0}\") expected text in the format \"{1}\" did not succeed.", new object[] { text, "left, top, right, bottom" }));
			}
			// The type comes from the property descriptor, so context.PropertyDescriptor must be
			// set.
			return TypeDescriptor.CreateInstance(context, context.PropertyDescriptor.PropertyType,
				new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) }, new object[] { values[0], values[1], values[2], values[3] });
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (value != null)
			{
				Type type = value.GetType();
				if (value is Thickness)
				{
					Thickness val = (Thickness)value;

					if (destinationType == typeof(string))
					{
						if (culture == null)
						{
							culture = CultureInfo.CurrentCulture;
						}
						// Parts are joined with the separator plus a space, for example "1, 2, 3,
						// 4" under en-US, which ConvertFrom reads back.
						string separator = culture.TextInfo.ListSeparator + " ";
						TypeConverter intTypeConverter = TypeDescriptor.GetConverter(typeof(int));
						string[] array = new string[4];
						array[0] = intTypeConverter.ConvertToString(context, culture, val.Left);
						array[1] = intTypeConverter.ConvertToString(context, culture, val.Top);
						array[2] = intTypeConverter.ConvertToString(context, culture, val.Right);
						array[3] = intTypeConverter.ConvertToString(context, culture, val.Bottom);
						return string.Join(separator, array);
					}
					if (destinationType == typeof(InstanceDescriptor))
					{
						ConstructorInfo ctor = null;
						// When ShouldSerializeAll holds, the single-int constructor with All gives
						// shorter generated code.
						if (val.ShouldSerializeAll())
						{
							ctor = type.GetConstructor(new System.Type[] { typeof(int) });
							if (ctor != null)
							{
								return new InstanceDescriptor(ctor, new object[] { val.All });
							}
						}

						// The four-int form is used when All should not be serialized or the type
						// lacks a single-int constructor.
						ctor = type.GetConstructor(new System.Type[] { typeof(int), typeof(int), typeof(int), typeof(int) });
						if (ctor != null)
						{
							return new InstanceDescriptor(ctor, new object[] { val.Left, val.Top, val.Right, val.Bottom });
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

			// The current value is needed to tell whether All or a single side was edited.
			object instance = context.PropertyDescriptor.GetValue(context.Instance);
			Type type = context.PropertyDescriptor.PropertyType;
			Thickness thickness = (Thickness)instance;
			object res = null;

			// If All differs from the current All, the user changed All, so a uniform thickness is
			// built. For example, with a current All of 2, setting All to 5 gives new(5), while
			// changing Left to 3 with All still 2 passes the four sides.
			int all = (int)propertyValues["All"];
			if (thickness.All != all)
			{
				res = TypeDescriptor.CreateInstance(context, type, new Type[] { typeof(int) }, new object[] { all });
			}
			else
			{
				res = TypeDescriptor.CreateInstance(context, type, new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) },
					new object[] { propertyValues["Left"], propertyValues["Top"], propertyValues["Right"], propertyValues["Bottom"] });
			}
			return res;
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
				// Only these five sub-properties appear when the value is expanded in the grid.
				props = new PropertyDescriptorCollection(new PropertyDescriptor[] {	props["All"], props["Left"], props["Top"],
																					props["Right"], props["Bottom"] });
				// Sort shows All first, then the sides in Left, Top, Right, Bottom order.
				props = props.Sort(new string[] { "All", "Left", "Top", "Right", "Bottom" });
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
