using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace Renvaren.UIElements.Controls
{
    /// <summary>
    /// UIListView
    /// </summary>
    public class UIListViewControl : UIElementControl
    {
        internal UIListView m_listView;
        /// <summary>
        /// Inicialization
        /// </summary>
        public UIListViewControl(UIListView ctrl)
            : base(ctrl)
        {
            // Stored as the given element; derived controls cast it back to their specific list
            // type.
            m_listView = ctrl;
        }

		/// <summary>
		/// Sets selection background color.
		/// </summary>
		[Category("Appearance")]
		[Description("Sets selection background color.")]
		public Color SelectedBackColor
		{
			get
			{
				return m_listView.SelectedBackColor ;
			}
			set
			{
				m_listView.SelectedBackColor = value;
			}
		}

		/// <summary>
		/// Sets selection text color.
		/// </summary>
		[Category("Appearance")]
		[Description("Sets selection text color.")]
		public Color SelectedForeColor
		{
			get
			{
                return m_listView.SelectedForeColor;
			}
			set
			{
                m_listView.SelectedForeColor = value;
			}
		}

		/// <summary>
		/// Sets selection text font.
		/// </summary>
		[Category("Appearance")]
		[Description("Sets selection text font.")]
		public Font SelectedFont
		{
			get
			{
                return m_listView.SelectedFont;
			}
			set
			{
                m_listView.SelectedFont = value;
			}
		}

		/// <summary>
		/// Gets or sets the current position on the rolled up control 
		/// and sets application scrollbars to its values.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Point ScrollPosition
		{
			get
			{
                return m_listView.ScrollPosition;
			}
			set
			{
                m_listView.ScrollPosition = value;
			}
		}

        /// <summary>
		/// Specifies the physical friction that influences the speed of scrolling.
		/// </summary>
        [Category("Scrollbars")]
        [Description("Specifies the physical friction that influences the speed of scrolling.")]
        public int TouchScrollFriction
        {
            get
            {
                return m_listView.TouchScrollFriction;
            }
            set
            {
                m_listView.TouchScrollFriction = value;
            }
        }

        /// <summary>
		/// Parametric value for touch scroll.
		/// </summary>
        [Description("Parametric value for touch scroll.")]
        [Category("Scrollbars")]
        public int TouchScrollSensitivity
        {
            get
            {
                return m_listView.TouchScrollSensitivity;
            }
            set
            {
                m_listView.TouchScrollSensitivity = value;
            }
        }

        /// <summary>
		/// Specifies the bounce mode on document edges.
		/// </summary>
        [Category("Scrollbars")]
        [Description("Specifies the bounce mode on document edges.")]
        public BounceMode BounceMode
        {
            get
            {
                return m_listView.BounceMode;
            }
            set
            {
                m_listView.BounceMode = value;
            }
        }

		/// <summary>
		/// Enables or disables komponent property, which is responsible 
		/// for hiding scrollbars while scrolling.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		[System.Obsolete("Use property \"ScrollBarsMode=ScrollBarsMode.AutoHide\" instead of \"AutoHideScrollers\" ", false)]
		public bool AutoHideScrollers
		{
			get
			{
                // Kept for old code: true maps to ScrollBarsMode.AutoHide and false maps to
                // Default, so any other mode reads as false.
                return m_listView.ScrollBarsMode == ScrollBarsMode.AutoHide;
			}
			set
			{
                m_listView.ScrollBarsMode = value ? ScrollBarsMode.AutoHide : ScrollBarsMode.Default;
			}
		}

		/// <summary>
		/// Configures behavior of scrollbars for the control.
		/// 
		/// You have two choices:
		/// 1. you may show / hide them automatically (ScrollBarsMode.Default)
		/// 2. you may hide scrollbars when unused (scrollbars are visible as long as you scroll the content) (ScrollBarsMode.AutoHide)
		/// </summary>
        [Category("Scrollbars")]
		public ScrollBarsMode ScrollBarsMode
		{
			get
			{
                return m_listView.ScrollBarsMode;
			}
			set
			{
                m_listView.ScrollBarsMode = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates scroll bar visibility.
		/// </summary>
        [Category("Scrollbars")]
        public ScrollBars ScrollBarsVisibility
		{
			get
			{
                return m_listView.ScrollBarsVisibility;
			}
			set
			{
                m_listView.ScrollBarsVisibility = value;
			}
		}

		/// <summary>
		/// Sets horizontal scrollbar size in pixels.
		/// </summary>
        [Category("Scrollbars")]
		public int HorizontalScrollBarSize
		{
			get
			{
                return m_listView.HorizontalScrollBarSize;
			}
			set
			{
                m_listView.HorizontalScrollBarSize = value;
			}
		}

		/// <summary>
		/// Sets vertical scrollbar size in pixels.
		/// </summary>
        [Category("Scrollbars")]
		public int VerticalScrollBarSize
		{
			get
			{
                return m_listView.VerticalScrollBarSize;
			}
			set
			{
                m_listView.VerticalScrollBarSize = value;
			}
		}

        /// <summary>
		/// Occurs after the value of the SelectedIndex property is changing.
		/// </summary>
        public event SelectedIndexChangingEventHandler SelectedIndexChanging
        {
            add
            {
                // Handlers are attached straight to the element, so the sender they receive is the
                // element, not this control.
                m_listView.SelectedIndexChanging += value;
            }

            remove
            {
                m_listView.SelectedIndexChanging -= value;
            }
        }

		/// <summary>
		/// Occurs after changing the value of the SelectedIndex property.
		/// </summary>
        public event SelectedIndexChangedEventHandler SelectedIndexChanged
		{
			add
			{
                // As with SelectedIndexChanging, subscribers are forwarded to the element and get
                // the element as sender.
                m_listView.SelectedIndexChanged += value;
			}

			remove
			{
                m_listView.SelectedIndexChanged -= value;
			}
		}

        /// <summary>
        /// Gets the background displayed when in the disabled state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public new UIBrush DisabledBackground
        {
            get
            {
                // Re-declared read-only and hidden, so the designer neither shows nor serializes
                // this brush for list controls.
                return base.DisabledBackground;
            }
        }

        /// <summary>
        /// Gets the background displayed when focused.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public new UIBrush FocusedBackground
        {
            get
            {
                // Re-declared read-only and hidden for the same reason as DisabledBackground.
                return base.FocusedBackground;
            }
        }
    }
}
