/*
 * Edits a member name that refers into the edited instance's DataContext. It uses the same
 * "(None)" display mapping as the data-member converter. The dropdown lists DataContext properties
 * only while the instance has no explicitly set DataSource; otherwise a null source is passed to
 * ElementBindingHelper. Lookup errors are shown through IUIService and the base result is
 * returned.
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
	public class DataSourceMemberConverter : TypeConverter
	{
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// "(None)" is stored as an empty string. Every other value, null included, is returned
			// as given.
			if (value != null && value.Equals("(None)"))
			{
				return string.Empty;
			}
			return value;
		}
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			// An empty or null member is displayed as "(None)", matching ConvertFrom.
			if (destinationType == typeof(string) && (value == null || value.Equals(string.Empty)))
			{
				return "(None)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			try
			{
				if (context == null || context.Instance == null || context.PropertyDescriptor == null)
				{
					return base.GetStandardValues(context);
				}
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(context.Instance);
				if (properties == null)
				{
					return base.GetStandardValues(context);
				}
				// Without a DataContext property on the instance, no list is built and the base
				// result is returned.
				PropertyDescriptor prop = properties["DataContext"];
				if (prop != null)
				{
					BindingContext bindingContext = new BindingContext();
					object dataSource = null;
					//we show properties from DataContext only if there is no DataSource
					if (properties["DataSource"] != null && properties["DataSource"].ShouldSerializeValue(context.Instance))
					{
						//yes there is DataSource -> do not show anything
						dataSource = null;
					}
					else
					{
						//no DataSource -> use DataContext's properties
						dataSource = prop.GetValue(context.Instance);
					}
					// This calls the six-argument overload with no data member and three fixed
					// flags, so the list comes from the chosen DataContext object itself.
					List<string> standardValues = ElementBindingHelper.GetDataSourcePropertyList(bindingContext, dataSource, null, false, true, true);
					return new StandardValuesCollection(standardValues);
				}
			}
			catch (Exception ex)
			{
				if (context != null)
				{
					IUIService uiService = context.GetService(typeof(IUIService)) as IUIService;
					if (uiService != null)
					{
						// The error is reported in the designer instead of reaching the property
						// grid.
						uiService.ShowError(ex);
					}
				}
			}
			return base.GetStandardValues(context);
		}
	}
}
