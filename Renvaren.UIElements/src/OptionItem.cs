using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Renvaren.UIElements
{
	/// <summary>Represents the base class for option items inside the UIOptionView.</summary>
	/// <remarks>The OptionView.Items property is defined as a type of OptionItemCollection.
	/// The OptionItem is an abstract base class; instead of owning an instance of this class, use one of its derivatives, or create 
	/// your own derived class.</remarks>
	[DesignerAttribute(typeof(Renvaren.UIElements.Design.OptionItemDesigner), typeof(IDesigner))]
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class OptionItem : System.ComponentModel.Component, IUISerializable
    {
		/// <summary>
		/// -1 means the item has not been placed; Invalidate does nothing until a position has been
		/// assigned.
		/// </summary>
		internal int m_position = -1;
		
		private OptionItemCollection m_parentCollection;
		
		internal InternalOptionItemFlags m_flags;
        internal string m_title;
		private string m_name;
		private object m_tag;
		internal int m_height;

		private UIElement m_element;


		/// <summary>Initializes a new instance of OptionItem class.</summary>
		public OptionItem()
		{
		}

		/// <summary>Initializes a new instance of OptionItem class.</summary>
		/// <param name="title">The value of the Title property.</param>
		public OptionItem(string title)
		{
			m_title = title;
		}
		
		/// <summary>Releases the resources used by the OptionItem.</summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resource.</param>
		protected override void Dispose(bool disposing)
		{
			// The parent link is cleared before the right control is disposed, which stops later
			// Invalidate calls from reaching the view.
			m_parentCollection = null;
			if (m_element != null)
			{
				m_element.Dispose();
				m_element = null;
			}
			base.Dispose(disposing);
		}

        /// <summary>Gets or sets a value indicating whether the option is enabled.</summary>
		[XmlAttribute(), Category("Behavior"), DefaultValue(true)]
        [Description("Indicates whether the option is enabled.")]
        public virtual bool Enabled
		{
			get { return (m_flags & InternalOptionItemFlags.Disabled) != InternalOptionItemFlags.Disabled; }
			set
			{
				if (Enabled != value)
				{
					if (value)
						m_flags &= ~InternalOptionItemFlags.Disabled;
					else
						m_flags |= InternalOptionItemFlags.Disabled;

					// The Disabled flag is inverted so that the zero default for the flags means
					// enabled. The right control is kept in step only if it already exists or is
					// created by this call.
					if (RightControl != null)
						RightControl.Enabled = value;
					Invalidate();
				}
			}
		}

		/// <summary>Gets the string displayed by the option item.</summary>
		[XmlIgnore()]
		internal virtual string DisplayText { get { return m_title; } }
		/// <summary>Gets or sets the text associated with an option.</summary>
		/// <remarks>For multiline texts set property WrapText of the OptionLabel to true.</remarks>
		[Category("Appearance"), XmlAttribute(), DefaultValue("")]
		public virtual string Text
		{
			get { return m_title ?? string.Empty; }
			set
			{
				if (m_title != value)
				{
					m_title = value;
					// With AutoHeight set, a text change can change the row height, so the layout
					// is recalculated instead of only repainting.
					if ((m_flags & InternalOptionItemFlags.AutoHeight) != 0)
						RefreshAutoHeight();
					else
						Invalidate();
				}
			}
		}
		/// <summary>Gets or sets the value associated with the Text property.</summary>
		/// <remarks>The Title property is treated the same as the Text property. Use Text instead of Title.</remarks>
		[Obsolete("Use property \"Text\" instead of \"Title\" ", false)]
		[Browsable(false), XmlIgnore()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}
		/// <summary>Gets or sets the name of the option.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			get 
			{
				string str = m_name;
				// An explicit name takes priority over the designer Site name, and the result is
				// never null. Setting null or an empty string clears the explicit name.
				if (string.IsNullOrEmpty(str))
				{
					if (Site != null)
						str = Site.Name;
					if (str == null)
						str = "";
				}
				return str;
			}
			set 
			{
				if (string.IsNullOrEmpty(value))
				{
					m_name = null;
				}
				else
					m_name = value; 
			}
		}
		/// <summary>Gets or sets the object that contains data about the option.</summary>		
		[Category("Data"), XmlAttribute()]
		[Description("User-defined data associated with the element.")]
		[TypeConverter(typeof(StringConverter))]
		[Bindable(true)]
		public object Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}
		/// <summary>Determines whether the Tag property should be serialized.</summary>
		protected virtual bool ShouldSerializeTag()
		{
			return Tag != null;
		}
		/// <summary>Resets the value of the Tag property to the default value.</summary>
		public virtual void ResetTag()
		{
			Tag = null;
		}
		internal int Bottom
		{
			get { return m_position + m_height; }
		}

		/// <summary>Requests that the item is invalidated as soon as possible.</summary>
		public virtual void Invalidate()
		{
			UIOptionView view = null;
			// Only an item that has a position and a view repaints; otherwise the call does
			// nothing.
			if (m_position >= 0 && m_parentCollection != null && ((view = m_parentCollection.Owner) != null))
				view.Invalidate(this);
		}

		internal void RefreshAutoHeight()
		{
			UIOptionView view;
			// Auto height applies only to OptionLabel rows and is skipped while the view has its
			// layout suspended.
			if (this is OptionLabel && m_parentCollection != null && ((view = m_parentCollection.Owner) != null) && !view.IsLayoutSuspended)
				view.RecalculateAutoSizes((OptionLabel)this);
		}

        internal void UpdateViewLayout()
        {
            UIOptionView view;
            if (m_parentCollection != null && ((view = m_parentCollection.Owner) != null) && !view.IsLayoutSuspended)
			{
            	view.DoLayoutUpdate();
				view.InvalidateContent();
			}
        }

		/// <summary>Gets the option collection to which this option is assigned.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public OptionItemCollection ParentCollection { get { return m_parentCollection; } }
		/// <summary>Raises the ParentCollectionChanged event.</summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnParentCollectionChanged(EventArgs e)
		{
		}
		
		internal virtual void SetParentCollection(OptionItemCollection parentCollection)
		{
			m_parentCollection = parentCollection;
			if (m_element != null && parentCollection != null)
			{
				UIOptionView view;
				// An element is registered again unless it is already a template of this same
				// view; this covers an item moved to a collection owned by another view.
				if ((view = parentCollection.Owner) != null && (!m_element.IsTemplate || !object.ReferenceEquals(m_element.Parent, parentCollection.Owner)))						
				{
                	m_element.RegisterAsTemplate(view);
					if (m_height > 0)
						m_element.SetBounds(view.ItemBounds(this));
				}
			}
			OnParentCollectionChanged(EventArgs.Empty);	
		}
		/// <summary>Gets the control that is drawn at the right position of this OptionLabel.</summary>
		/// <remarks>You can change the type of the control by overriding the OnCreateElement method.
		/// The OptionLabel class has the RightControl property linked to an instance of the UIButton control.
		/// By assigning, for example, an instance of the UITextBox control to it, you can directly define an option
		/// (such as name and server address) that later users can enter.</remarks>
		[XmlIgnore()]
		public UIElement RightControl
		{
			get
			{
				// The right control is created lazily on first access and then marked for
				// recalculation. A null result is not cached, so OnCreateElement is called again
				// on the next access.
				if (m_element == null)
				{
					UIOptionView view;
					if ((m_element = OnCreateElement()) != null)
					{
						m_element.SetFlags(ElementInternalFlags.CanInvalidateTemplate, true);
						if (ParentCollection != null)
						{
							if ((view = ParentCollection.Owner) != null)
							{
								m_element.RegisterAsTemplate(view);
								if (m_height > 0)
									m_element.SetBounds(view.ItemBounds(this));
							}
						}
						// Only focusable controls track losing focus, which deselects the item.
						if (m_element.IsFocusable)
							m_element.LostFocus += new EventHandler(OnLostFocus);
					}
					m_flags |= InternalOptionItemFlags.RecalculateControl;
				}
				return m_element;
			}
		}

		internal bool HasVisibleFocusableControl
		{
			get
			{
				return m_element != null && m_element.IsEnabledVisible && m_element.IsFocusable && this.Enabled;
			}
		}
		
		private void OnLostFocus(object sender, EventArgs e)
		{
			OnSelectionChanged(false);
		}

		/// <summary>Raises the OnCreateElement event.</summary>
		/// <remarks>Override this method in a derived class to customize the element creation process.</remarks>
		protected virtual UIElement OnCreateElement()
		{
			return null;
		}

		/// <summary>Raises the SelectionChanged event.</summary>
		/// <param name="bSelected">Indicates whether the option is selected.</param>
		/// <remarks>This method is only called when the specified OptionItem owns RightControl that is focusable.</remarks>
		protected internal virtual void OnSelectionChanged(bool bSelected)
		{
			if (m_element != null && m_element.IsFocusable)
			{
				if (bSelected)
				{
					// On selection the template element becomes a live, visible and focused
					// control that takes the title as its text. On deselection the edited text is
					// copied back to Text and the element turns back into a hidden template.
					if (this.Enabled)
					{
						m_flags |= InternalOptionItemFlags.Selected;
						m_element.SetFlags(ElementInternalFlags.Template, false);
						if (m_element is UIControl)
							((UIControl)m_element).Text = m_title;
						if (m_element.m_control == null)
						{
							UIControl parent = m_element.m_parent;
							UIControl parentControl;
							if (parent != null && ((parentControl = parent.m_control) != null))
								m_element.SetContainer(parentControl, parent);
						}
						m_element.Visible = true;
						m_element.Focus();
					}
				}
				else
				{
					m_flags &= ~InternalOptionItemFlags.Selected;
					if (m_element.ElementIsVisible)
					{
						if (m_element is UIControl)
							Text = ((UIControl)m_element).Text;
						m_element.SetFlags(ElementInternalFlags.Template, true);
						m_element.Visible = false;
						m_element.Parent.Focus();
						if ((m_flags & InternalOptionItemFlags.AutoHeight) != 0)
						{
							// After an edit that changed the height, the view recalculation takes
							// the place of Invalidate, which is why the method returns here.
							UIOptionView view = (UIOptionView)m_element.Parent;
							if (view != null)
							{
								if (view.RecalculateAutoSizes((OptionLabel)this))
									m_flags |= InternalOptionItemFlags.RecalculateControl;
								return;
							}
						}
					}
				}
				Invalidate();
			}
		}

		internal UIElement ControlToRecalculate
		{
			get 
			{ 
				UIElement element = RightControl;
				if (element == null)
					return null;
						
				// A pending layout update on the element is applied here and sets the
				// recalculation flag, so the caller gets the element back.
				if (element.HasFlags(ElementInternalFlags.LayoutUpdated))
				{
					element.SetFlags(ElementInternalFlags.LayoutUpdated, false);
					element.DoLayoutUpdate();
					m_flags |= InternalOptionItemFlags.RecalculateControl;
				}
				if ((m_flags & InternalOptionItemFlags.RecalculateControl) == 0)
					return null;
				return element;
			}
		}
		/// <summary>Draws the RightControl element at the right edge of the OptionView.</summary>
		/// <param name="e">The event data.</param>
		/// <param name="rect">Defines the drawing rectangle within which this element should be painted.</param>
		/// <param name="pos">The drawing position of the control in the option view.</param>	
		protected internal virtual void DrawRightControl(UIPaintEventArgs e, Rectangle rect, Point pos)
		{
			UIElement el = RightControl;
			if (el != null && el.ElementIsVisible)
			{
					Point p = el.Bounds.Location;
					p.Offset(pos.X, pos.Y);
					el.DrawElement(e, p);
			}
		}

		/// <summary>Reads an OptionItem from the given XML reader.</summary>
		/// <param name="reader">The UIReader to read the OptionItem from.</param>
		/// <remarks>You should not need to call this method from the application code. It is used for internal purposes.</remarks>
		public virtual void ReadXml(UIReader reader)
		{
			reader.ReadProperties(this, null, null);
		}
		
		/// <summary>Writes an OptionItem to the given XML writer.</summary>
		/// <param name="writer">The UIWriter to write the OptionItem to.</param>
		/// <param name="name">Name of the OptionItem.</param>
		/// <remarks>You should not need to call this method from the application code. It is used for internal purposes.</remarks>
		public virtual void WriteXml(UIWriter writer, string name)
		{
			writer.WriteProperties(name, this, true);
		}
	}
}
