/*
 * Holds two designer converters for grid types. GridLinePositionConverter turns a value into an
 * InstanceDescriptor, so code serialization emits a constructor call taking its Value, ValueType
 * and Visible. GridLocationConverter rebuilds a location from four integer sub-properties edited
 * in the grid. It looks up the constructor through the owning instance's GridLocation property,
 * and it fixes the order in which those sub-properties are shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Renvaren.UIElements;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.ComponentModel.Design;

namespace Renvaren.UIElements.Design
{
	#region GridLinePositionConverter
	public class GridLinePositionConverter : TypeConverter
	{
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
		{
			// InstanceDescriptor support lets the code serializer write the value as a constructor
			// call.
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (value != null && destinationType == typeof(InstanceDescriptor))
			{
				Type type = value.GetType();
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);
				// Values are read through TypeDescriptor, so Value is cast to double and Visible
				// to bool.
				double val = (double)properties["Value"].GetValue(value);
				object valType = properties["ValueType"].GetValue(value);
				bool visible = (bool)properties["Visible"].GetValue(value);

				// The second parameter is matched against the runtime type of the ValueType value,
				// so the class needs a constructor of exactly (double, that type, bool). If none
				// matches, the base conversion is used.
				ConstructorInfo ctor = type.GetConstructor(new Type[] { typeof(double), valType.GetType(), typeof(bool) });
				if (ctor != null)
				{
					return new InstanceDescriptor(ctor, new object[] { val, valType, visible });
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion


	public class GridLocationConverter : TypeConverter
	{
		public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
		{
			if (context == null || context.Instance == null)
			{
				throw new ArgumentNullException("context");
			}
			if (propertyValues == null)
			{
				throw new ArgumentNullException("propertyValues");
			}

			// The value type comes from the instance's GridLocation property, public or not, not
			// from a value being edited.
			PropertyInfo prop = context.Instance.GetType().GetProperty("GridLocation",
				BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			if (prop != null)
			{
				ConstructorInfo ctor = prop.PropertyType.GetConstructor(new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) });
				if (ctor != null)
				{
					// The dictionary entries are passed in constructor order Column, Row,
					// ColumnSpan, RowSpan and must be boxed ints.
					return ctor.Invoke(new object[]{propertyValues["Column"], 
												propertyValues["Row"],
												propertyValues["ColumnSpan"], 
												propertyValues["RowSpan"] });
				}
			}

			// This is reached when there is no GridLocation property or no four-int constructor.
			return base.CreateInstance(context, propertyValues);
		}
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Sort fixes the grid order to Column, Row, ColumnSpan, RowSpan instead of
			// alphabetical.
			return TypeDescriptor.GetProperties(value, attributes).Sort(new string[] { "Column", "Row", "ColumnSpan", "RowSpan" });
		}
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
