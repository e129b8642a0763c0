using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Renvaren.UIElements.Controls
{
    /// <summary>
    /// UIBaseComboboxControl
    /// </summary>
    [Docking(DockingBehavior.Never)]
    public class UIBaseComboBoxControl : UIElementControl
    {
        /// <summary>
        /// component container
        /// </summary>
        internal UIBaseComboBox m_comboBox;

        /// <summary>
        /// Initialization
        /// </summary>
        static UIBaseComboBoxControl()
        {
        }

        /// <summary>
        /// Inicialization
        /// </summary>
        public UIBaseComboBoxControl(UIControl ctrl)
            : base(ctrl)
        {
            // The element is taken with "as", so a control that is not a UIBaseComboBox leaves
            // this null and the event wiring below would throw.
            m_comboBox = this.UIControl as UIBaseComboBox;
            // Virtual call from the constructor: an override runs before the derived constructor
            // body has executed.
            OnInitializeComponent();
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are detached so the element no longer holds references to this control
                // after it is disposed.
                m_comboBox.DropDown -= m_comboBox_DropDown;
                m_comboBox.DropDownClosed -= m_comboBox_DropDownClosed;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Event to initialize components.
        /// </summary>
        protected virtual void OnInitializeComponent()
        {
            m_comboBox.DropDown += this.m_comboBox_DropDown;
            m_comboBox.DropDownClosed += this.m_comboBox_DropDownClosed;
        }

        /// <summary>
		/// Gets or sets the alignment of the drop-down element on the ComboBox control.
		/// </summary>
        [Description("Gets or sets the alignment of the drop-down element on the ComboBox control.")]
        [Category("DropDown")]
        public DropDownAlign DropDownAlign 
        { 
            get 
            { 
                return m_comboBox.DropDownAlign; 
            }
            set 
            {
                // Assigns only on a real change, so setting the same value does not trigger the
                // element's update logic again.
                if (value != m_comboBox.DropDownAlign)
                {
                    m_comboBox.DropDownAlign = value;
                }
            }
        }

        /// <summary>
		/// Determine whether the DropDownAlign should
		/// be persisted.
		/// </summary>
		/// <returns>True if the DropDownAlign is not
		/// DropDownAlign.Left</returns>
		protected virtual bool ShouldSerializeDropDownAlign()
		{
            // Left is the default, so only other alignments are written into form code.
            return this.DropDownAlign != DropDownAlign.Left;
		}

		/// <summary>
		/// Reset the DropDownAlign to its
		/// default value, DropDownAlign.Left.
		/// </summary>
		public virtual void ResetDropDownAlign()
		{
            this.DropDownAlign = DropDownAlign.Left;
		}

		/// <summary>
		/// Gets or sets color of triangle.
		/// </summary>
        [Description("Gets or sets color of triangle.")]
		[Category("Appearance")]
		public Color TriangleColor
		{
			get
			{
				return m_comboBox.TriangleColor;
			}
			set
			{
				m_comboBox.TriangleColor = value;
			}
		}

        /// <summary>
		/// Gets or sets the position of the drop-down on the ComboBox control.
		/// </summary>
        [Description("Gets or sets the position of the drop-down on the ComboBox control.")]
        [Category("DropDown")]
        public DropDownPosition DropDownPosition 
        {
            get 
            { 
                return m_comboBox.DropDownPosition;
            }
            set 
            {
                if (value != m_comboBox.DropDownPosition)
                {
                    m_comboBox.DropDownPosition = value;
                }
            }
        }
        /// <summary>
		/// Gets or sets the style of the ComboBox.
		/// </summary>
        [Category("DropDown")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIComboBoxStyle DropDownStyle 
        { 
            get 
            {
                // Falls back to DropDownList when no combo element is present; DropDownStyle is
                // the only property here that tolerates that.
                return m_comboBox == null ? UIComboBoxStyle.DropDownList : m_comboBox.DropDownStyle;
			}
            set 
            {
                if (m_comboBox != null)
                {
                    m_comboBox.DropDownStyle = value;
                }
			}
		}

        /// <summary>
		/// Determine whether the DropDownPosition should
		/// be persisted.
		/// </summary>
		/// <returns>True if the DropDownPosition is not
		/// DropDownPosition.Left</returns>
		protected virtual bool ShouldSerializeDropDownPosition()
		{
			// Left is the default, so only other positions are written into form code.
			return DropDownPosition != DropDownPosition.Left;
		}

		/// <summary>
		/// Reset the DropDownPosition to its
		/// default value, DropDownPosition.Left.
		/// </summary>
		public virtual void ResetDropDownPosition()
		{
			DropDownPosition = DropDownPosition.Left;
		}

        /// <summary>
		/// Forces ListView to drop-down its selection.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool DroppedDown
        {
            get { return m_comboBox.DroppedDown; }
            set 
            { 
                m_comboBox.DroppedDown = value;
            }
        }

        /// <summary>
        /// Occurs when the component's drop-down part is shown.
        /// </summary>
        public event EventHandler DropDown;

        /// <summary>
        /// Raises the DropDown event.
        /// </summary>
        /// <param name="e">Empty event arguments</param>
        protected virtual void OnDropDown(EventArgs e)
        {
            // The delegate is invoked right after the null test on the same field, with no local
            // copy, so removing the last handler from another thread between the two could make
            // the call fail.
            if (DropDown != null)
            {
                DropDown(this, e);
            }
        }

        /// <summary>
        /// Gets notified when the drop-down part of the ComboBoxControl element is shown.
        /// </summary>
        /// <param name="sender">The target on the event, which is the object calling this method.</param>
        /// <param name="e">Arguments for the event: System.EventArgs.Empty</param>
        private void m_comboBox_DropDown(object sender, System.EventArgs e)
        {
            // Element events are re-raised with this control as sender, so subscribers see the
            // control and not the inner element.
            this.OnDropDown(e);
        }

        /// <summary>
        /// Occurs when the component's drop-down part is closed.
        /// </summary>
        public event EventHandler DropDownClosed;

        /// <summary>
        /// Raises the DropdownClosed event.
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected virtual void OnDropDownClosed(EventArgs e)
        {
            if (DropDownClosed != null)
                DropDownClosed(this, e);
        }

        /// <summary>
        /// Gets notified when the drop-down part of the ComboBoxControl closed.
        /// </summary>
        /// <param name="sender">The target on the event, which is the object calling this method.</param>
        /// <param name="e">Arguments for the event: System.EventArgs.Empty</param>
        private void m_comboBox_DropDownClosed(object sender, System.EventArgs e)
        {
            this.OnDropDownClosed(e);
        }

        /// <summary>
        /// Indicating whether the element is generating TouchScroll messages after touch pressing its content.
        /// </summary>
        /// <remarks>
        /// When set <code>True</code> element is not generating any TouchScroll events.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new bool TouchScrollPostpone
        {
            get
            {
                // Hidden from the designer and from IntelliSense; behaviour is left to the base.
                return base.TouchScrollPostpone;
            }
            set
            {
                base.TouchScrollPostpone = value;
            }
        }
    }
}
