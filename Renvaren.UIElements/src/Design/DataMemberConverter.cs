/*
 * Lets a designer's property grid edit a data-member name. An empty value shows as "(None)", and
 * the dropdown lists property names from the data object behind the edited instance.
 * GetStandardValues reads the instance's DataSource, DataSourceMember and DataContext properties
 * through TypeDescriptor to choose an object and a member path, then passes them to
 * ElementBindingHelper.GetDataSourcePropertyList. Any exception during that lookup is shown
 * through the designer's IUIService and the base result is returned instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Renvaren.UIElements.Design.Binding;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Globalization;

namespace Renvaren.UIElements.Design
{
	public class DataMemberConverter : TypeConverter
	{
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// The "(None)" display text maps back to an empty string, so the stored member is
			// empty. Any other value, null included, passes through unchanged.
			if (value != null && value.Equals("(None)"))
			{
				return string.Empty;
			}
			return value;
		}
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			// This mirrors ConvertFrom: null or empty shows as "(None)", so an empty member
			// survives a round trip through the grid.
			if (destinationType == typeof(string) && (value == null || value.Equals(string.Empty)))
			{
				return "(None)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Returning true makes the grid offer the list from GetStandardValues as a dropdown.
			return true;
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			try
			{
				// Without an instance and a property descriptor there is no object whose data
				// source could be inspected.
				if (context == null || context.Instance == null || context.PropertyDescriptor == null)
				{
					return base.GetStandardValues(context);
				}
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(context.Instance);
				if (properties == null)
				{
					return base.GetStandardValues(context);
				}
				// The instance must expose a DataSource property. If it does not, the code skips
				// to the base result after the try block.
				PropertyDescriptor prop = properties["DataSource"];
				if (prop != null)
				{
					// A fresh BindingContext that belongs to no form is enough to resolve list
					// managers for the property lookup.
					BindingContext bindingContext = new BindingContext();
					object dataSource = null;
					string dataMember = null;
					// A DataSource that would be serialized has been set explicitly. Its own
					// properties are listed, and dataMember stays null.
					if (prop.ShouldSerializeValue(context.Instance))
					{
						dataSource = prop.GetValue(context.Instance);
					}
					else
					{
						// With no explicit DataSource, the DataSourceMember property decides. It
						// yields null if the property is missing or its value is not a string.
						dataMember = (properties["DataSourceMember"] != null) ? (properties["DataSourceMember"].GetValue(context.Instance) as string) : null;
						if (string.IsNullOrEmpty(dataMember))
						{
							dataSource = prop.GetValue(context.Instance);
						}
						else
						{
							//support of "(DataContext)" for data members (data member could refer to DataContext)
							if (string.Compare(dataMember, "(DataContext)", true) == 0)
							{
								// The comparison ignores case, so "(datacontext)" also matches.
								// The member becomes null and the top-level properties of the
								// DataContext are listed.
								dataMember = null;
							}
							// A non-empty member path is resolved against DataContext, not
							// DataSource. A missing DataContext property gives a null source.
							dataSource = (properties["DataContext"] != null) ? properties["DataContext"].GetValue(context.Instance) : null;
						}
					}
					List<string> standardValues = ElementBindingHelper.GetDataSourcePropertyList(bindingContext, dataSource, dataMember);
					return new StandardValuesCollection(standardValues);
				}
			}
			catch (Exception ex)
			{
				if (context != null)
				{
					// The error is reported in the designer instead of propagating into the
					// property grid.
					IUIService uiService = context.GetService(typeof(IUIService)) as IUIService;
					if (uiService != null)
					{
						uiService.ShowError(ex);
					}
				}
			}
			return base.GetStandardValues(context);
		}
	}
}
