/*
 * A combo box that shows the chosen color as a swatch with its name and drops down a color form to
 * choose a new one. The chosen ColorObject is kept in one field that backs Color, Text and
 * ToString, and the ColorObject and Color setters copy it into the content label. Before the
 * drop-down opens, the form is built, its list is scrolled to the current color and the form is
 * sized. A mouse or Return choice in the list, or closing the drop-down, copies the list's
 * selection back into the picker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	/// <summary>
	/// A combo box with a list of colors.
	/// </summary>
	public class UIColorPicker : UIBaseComboBox
    {
        #region Hide protected properties
        /// <summary>
        /// Gets or sets drop down list content.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new UIColorForm ColorForm
        {
            // Returns null when there is no drop-down content or it is not a UIColorForm, so
            // callers check for null first.
            get { return DropDownContent == null || !(DropDownContent is UIColorForm) ? null : DropDownContent as UIColorForm; }
            set { DropDownContent = value; }
        }

        /// <summary>
        /// Protected internal color label.
        /// </summary>
        protected Templates.UIColorItem ColorLabel
        {
            get { return ContentElement as Templates.UIColorItem; }
            set { ContentElement = value; }
        }
        #endregion //Hide protected properties

        ColorObject m_selectedColorObject = ColorObject.Empty;

        /// <summary>
		/// Gets or sets the currently selected color.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColorObject ColorObject
		{
			get { return m_selectedColorObject; }
			// Refreshes the label from ToString rather than ColorName, and invalidates even when
			// no label exists.
			set { this.m_selectedColorObject = value; if (this.ColorLabel != null) { this.ColorLabel.Color = m_selectedColorObject.Color; this.ColorLabel.Text = m_selectedColorObject.ToString(); } this.Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the currently selected color.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Color
        {
            get { return m_selectedColorObject.Color; }
			set
			{
				// Setting the color already held does nothing, so the label is not refreshed.
				if (this.m_selectedColorObject.Color != value)
				{
					UIColorForm c = this.ColorForm;
					// Looks the color up in the form's list to get its name; without a form the
					// previous object is kept.
					if (c != null)
						this.m_selectedColorObject = c.ColorToObject(value);
					// With no matching entry the name is built from the channels, e.g. R=255,
					// G=128, B=0 gives "RGB(255,128,0)".
					if (this.m_selectedColorObject.IsEmpty)
						this.m_selectedColorObject.ColorName = string.Format("RGB({0},{1},{2})", value.R, value.G, value.B);
					// The exact value passed in is stored even if the looked-up entry's color
					// differs from it.
					this.m_selectedColorObject.Color = value;

					Templates.UIColorItem l = this.ColorLabel;
					if (l != null)
					{
                        l.Color = this.m_selectedColorObject.Color;
						l.Text = this.m_selectedColorObject.ColorName;
						this.Invalidate();
                    }
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the currently selected color.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get { return m_selectedColorObject.ColorName; }
			// Only renames the stored object; the label is not updated until the color or object
			// is set again.
			set { m_selectedColorObject.ColorName = value; }
		}

		/// <summary>
		/// Gets or sets whether the color history is enabled.
		/// </summary>
        [XmlAttribute, Category("Behavior"), DefaultValue(true)]
		public bool EnableColorHistory
		{
            // Reads false and ignores writes when the drop-down content is not a color form.
            get { UIControl c = this.DropDownContent; return c == null || !(c is UIColorForm) ? false : (c as UIColorForm).EnableColorHistory; }
			set { UIControl c = this.DropDownContent; if (c is UIColorForm) (c as UIColorForm).EnableColorHistory = value; }
        }

		protected override UIControl CreateContentElement()
		{
            return new Templates.UIColorItem() { Layout = new ElementLayout(0, 0, this.ArrowElement.Width, 0), Text = this.ToString(), IsFocusable = false };
		}

		protected override UIControl CreateDropDownContent()
		{
			UIColorForm ret = new UIColorForm();
			ret.ColorChanged += new SelectedIndexChangedEventHandler(OnColorChanged);
			return ret;
		}

		private void OnColorChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			// Only mouse and Return changes commit the choice and close the drop-down; other
			// changes leave it open.
			if (e.ChangeAction == ChangeAction.Mouse || e.ChangeAction == ChangeAction.Return)
			{
				UIColorList colorList = this.ColorForm.ColorListElement;
                this.DroppedDown = false;
				ColorObject selected = colorList.SelectedColorObject;
				if (!selected.IsEmpty)
				{
					selected.Color = colorList.SelectedColor;
					// A color with alpha 0 is replaced by the first color of the entry's own list,
					// when that list has any colors.
					if (selected.Color.A == 0)
						if (selected.ColorList != null && selected.ColorList.Count > 0)
							selected.Color = selected.ColorList[0];
					this.ColorObject = selected;
				}
			}
		}

		/// <summary>
		/// Returns the name of the currently selected color as a string.
		/// </summary>
		public override string ToString()
		{
			return m_selectedColorObject.ToString();
		}

        /// <summary>
        /// Occurs before the form is dropped down.
        /// </summary>
        protected override void OnDroppingDown(System.ComponentModel.CancelEventArgs args)
        {
            UIColorForm cf = this.ColorForm;
            if (cf != null)
            {
                // The form must be initialized before its list can be scrolled to the current
                // color.
                cf.InitializeComponent(Size.Empty);
                cf.ColorListElement.SelectColor(this.Color, true, 0);
                int width = this.Width;
                // The form is at least as wide as the picker and widens to its desired width; its
                // height is fixed at 170 DPI-scaled pixels.
                if (width < cf.DesiredSize.Width)
                    width = cf.DesiredSize.Width;
                cf.Size = new Size(width, Constants.DPIScaleY(170));                
            }

            base.OnDroppingDown(args);

            // The list gets focus only after the base class has opened the drop-down.
            if (cf != null)
                cf.ColorListElement.Focus();
        }
        /// <summary>
        /// Updates Color property.
        /// </summary>
        protected override void OnCloseUp(EventArgs args)
        {
            UIColorForm cf = this.ColorForm;
            if (cf != null)
                this.Color = cf.ColorListElement.SelectedColor;

            base.OnCloseUp(args);
        }
        /// <summary>
        /// Shall serialize Padding property.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializePadding()
        {
            // Padding is serialized only when it differs from the DPI-scaled default of (2, 2, 0,
            // 2).
            return this.Padding != Constants.DPIScaleThickness(2, 2, 0, 2);
        }

        internal override void SetDefaultAppearance(UIElementAppearance p, Themes.UIStyle style)
        {
            base.SetDefaultAppearance(p, style);
            this.Padding = new Thickness(2, 2, 0, 2);
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
		public UIColorPicker()
		{
		}
	}
}
