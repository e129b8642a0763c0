using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Reflection;
using Renvaren.UIElements;
using System.Windows.Forms;

namespace Renvaren.UIElements.Design
{
	/// <summary>
	/// UIElements are not components so to be shown correctly as a property we need to override their type converter completely
	/// </summary>
	public class UIElementConverter : ComponentConverter
	{
		public UIElementConverter(Type type)
			: base(type)
		{
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return base.GetProperties(context, value, attributes);
		}

		/// <summary>
		/// Returns whether this object supports properties, using the specificed context
		/// </summary>
		/// <param name="context"> context can be used to extract additional information about the environment from which this converter is invoked</param>
		/// <returns>true if GetProperties should be called to find a tyype's properties, otherwise false</returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Properties are hidden only for a sited element whose IsTemplate is true. Every other
			// case falls back to the base behavior.
			if (context != null && context.Instance != null && context.PropertyDescriptor != null)
			{
				//we return false only when we are not a subcontrol in this subcontrols editor
				IComponent component = context.PropertyDescriptor.GetValue(context.Instance) as IComponent;
				if (component != null)
				{
					if (IsTemplate(component) && component.Site != null)
					{
						return false;
					}
				}
			}
			return base.GetPropertiesSupported(context);
		}

		private bool IsTemplate(object component)
		{
			if (component == null)
			{
				return false;
			}
			// IsTemplate is read by reflection, so the element type needs no compile-time
			// contract. The value is converted with Convert.ToBoolean.
			return Convert.ToBoolean(ReflectionHelper.GetProperty(component, "IsTemplate"));
		}
	}

	/// <summary>
	/// Show the data context in the property editor even this is a subcontrol 
	/// </summary>
	public class DataTemplateConverter : UIElementConverter
	{
		/// <summary>
		/// The type argument is ignored and UIControl is passed to the base.
		/// </summary>
		public DataTemplateConverter(Type type)
			: base(typeof(UIControl)) //always return false for recursion
		{
		}

		protected override bool IsValueAllowed(ITypeDescriptorContext context, object value)
		{
			// Refusing the instance itself as a value keeps the property grid from expanding an
			// object into itself without end.
			if (context != null && context.Instance == value)
			{
				return false; //avoid recursion
			}
			return base.IsValueAllowed(context, value);
		}
	}
}
