using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Renvaren.Controls;
using Renvaren.Drawing;
using Renvaren.UIElements.Internals;

namespace Renvaren.UIElements
{
	/// <content>
	/// Represents the traditional button control.
	/// </content>
	[DefaultEvent("Click")]
	public class UIButton : UILabel
	{
		/// <summary>
		/// Creates an instance of <see cref="UIButton"/>.
		/// </summary>
		public UIButton()
			: base(null, null)
		{
		}

		internal UIButton(Renvaren.UIElements.Themes.UIStyle style, string name)
			: base(style, name)
		{
			m_layoutRules = LayoutBehaviorRules.MoveableAndSizeable;
		}

		internal override Renvaren.UIElements.ElementInternalFlags DefaultFlags()
		{
			return ElementInternalFlags.IsFocusable | ElementInternalFlags.ClipContent | ElementInternalFlags.IsTabStop;
		}

		/// <inheritdoc/>
		protected internal override Size DefaultSize
		{
			get
			{
				// A new button starts 75 by 22 pixels.
				return new Size(75, 22);
			}
		}

		/// <summary>
		/// Gets the brush used to draw the background that the button fills when it is in the pressed state.
		/// </summary>
		[Category("Appearance - Focused/Disabled/Pressed")]
		[Description("Define background brush for pressed button")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[XmlIgnore()]
		public UIBrush PressedBackground
		{
			get
			{
				return GetClonedBackground(m_baseAppearance.Pressed, ElementState.Pressed);
			}
		}

		/// <summary>
		/// Indicates whether the PressedBackground property should be persisted.
		/// </summary>
		/// <returns>true if the PressedBackground property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializePressedBackground()
		{
			return m_baseAppearance.ShouldSerializeBrush(ElementState.Pressed);
		}

		/// <summary>
		/// Resets the PressedBackground property to its default value.
		/// </summary>
		public void ResetPressedBackground()
		{
			ResetBackground(ElementState.Pressed);
		}

		/// <summary>
		/// Gets the pressed text.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[XmlIgnore()]
		[Category("Appearance - Focused/Disabled/Pressed")]
		public UIText PressedText
		{
			get
			{
				return GetClonedText(m_baseAppearance.Pressed, ElementState.Pressed);
			}
			set
			{
				SetClonedText(ElementState.Pressed, value);
			}
		}

		/// <summary>
		/// Indicates whether the PressedText property should be persisted.
		/// </summary>
		/// <returns>true if the PressedText property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializePressedText()
		{
			return m_baseAppearance.TextChanged(ElementState.Pressed);
		}

		/// <summary>
		/// Resets the PressedText property to its default value.
		/// </summary>
		public void ResetPressedText()
		{
			if (this.PressedText != null)
				this.PressedText.Reset();
		}

		/// <summary>
		/// Gets or sets the image that is displayed on a pressed button element.
		/// </summary>
		[Category("Appearance - Focused/Disabled/Pressed")]
		[Description("Gets or sets the image that is displayed on the pressed button element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[XmlIgnore()]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "Couldn’t change. Part of public API.")]
		public UIIcon PressedImage
		{
			get { return GetUIIcon(ElementState.Pressed); }
		}

		/// <summary>
		/// Indicates whether the PressedImage property should be persisted.
		/// </summary>
		/// <returns>true if the PressedImage property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializePressedImage()
		{
			return m_stateImages != null && m_stateImages.ShouldSerializeIcon(ElementState.Pressed);
		}

		/// <summary>
		/// Resets the PressedImage property to its default value.
		/// </summary>
		public void ResetPressedImage()
		{
			if (m_stateImages != null)
			{
				m_stateImages.ResetIcon(ElementState.Pressed, new EventHandler(OnStateIconPropertyChanged));
			}
		}

		/// <summary>
		/// Gets if the button is pressed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsPressed
		{
			get
			{
				return HasFlags(ElementInternalFlags.Pressed);
			}
		}

		/// <summary>
		/// Sets if the button is checked.
		/// </summary>
		[XmlIgnore]
		public bool Check
		{
			set
			{
				if (SetFlags(ElementInternalFlags.Pressed, value))
				{
					ResetActualDrawObjects(Renvaren.UIElements.Internals.DrawObjects.Flags.DrawChanged);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Causes the button to change state when clicked.
		/// </summary>
		[Category("Behavior")]
		[Description("Causes the check box to automatically change state when clicked.")]
		[XmlAttribute()]
		public bool AutoCheck
		{
			get { return HasFlags(LabelInternalFlags.AutoCheck); }
			set
			{
				if (SetFlags(LabelInternalFlags.AutoCheck, value))
					Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether the AutoCheck property should be persisted.
		/// </summary>
		/// <returns>true if the AutoCheck property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeAutoCheck()
		{
			return (m_privateLabelFlags & LabelInternalFlags.AutoCheck) != 0;
		}


		/// <summary>
		/// Gets or sets the content offset applied when the UIButton is pressed.
		/// </summary>
		[Category("Behavior")]
		[Description("Causes the button moves its content on pressed state.")]
		[XmlAttribute()]
		public int PressedContentOffset
		{
			get { return m_pressedContentOffset; }
			set { m_pressedContentOffset = value; }
		}

		private bool ShouldSerializePressedContentOffset()
		{
			// The offset is persisted only when it differs from its default, one pixel scaled for DPI.
			return m_pressedContentOffset != Constants.DPIScaleX(1);
		}

		/// <summary>
		/// Invokes Check property to toggle its value.
		/// </summary>
		protected virtual bool PerformCheck()
		{
			Check = !IsPressed;
			return IsPressed;
		}

		/// <summary>
		/// Invokes the OnClick method and generates a Click form event.
		/// </summary>
		public virtual void PerformClick()
		{
			if (Visible && Enabled)
			{
				if (this.ElementContainer != null)
				{
					// A click first asks the focused control to validate and is dropped if it
					// fails, matching the behaviour of form buttons.
					UIControl c = this.ElementContainer.FocusedElement as UIControl;
					// first validate the other element on the same form
					if (c != null && !c.DoValidation())
						return;
				}
				
				OnClick(new UIMouseEventArgs(this));
			}
		}

		/// <inheritdoc/>
		protected override void OnPaint(UIPaintEventArgs e, System.Drawing.Rectangle rect)
		{
			// Pressed content shifts right and down by the offset; passive templates never shift.
			if (IsPressed && (m_privateFlags & ElementInternalFlags.PassiveTemplate) == 0)
			{
				rect.X += m_pressedContentOffset;
				rect.Y += m_pressedContentOffset;
			}
			OnDrawImageAndText(e, rect, DisplayText, ImageToDraw);
		}
		
		/// <inheritdoc/>
		protected override void OnMouseDown(UIMouseEventArgs e)
		{
			// bOldCheck is static and so shared by all buttons; a press on one button followed by
			// a release on another reuses the first one's state.
			bOldCheck = IsPressed;
			if (!AutoCheck)
			{
				// With AutoCheck off and not a two-state button, mouse down only shows a pressed
				// look, which mouse up undoes.
				if ((m_privateLabelFlags & LabelInternalFlags.IsTwoStateButton) != LabelInternalFlags.IsTwoStateButton)
				{
					Check = !bOldCheck;
				}
			}
			base.OnMouseDown(e);			
		}

		/// <inheritdoc/>
		protected internal override void OnMouseUp(UIMouseEventArgs e)
		{
			// A cancelled release puts back the pressed state recorded at mouse down.
			if (e.UpEventCanceled)
			{
				Check = (bOldCheck);
			}
			else if (!AutoCheck)
			{
				if ((m_privateLabelFlags & LabelInternalFlags.IsTwoStateButton) != LabelInternalFlags.IsTwoStateButton) 
				{
					Check = (bOldCheck);
				}
			}
			else
			{
				// With AutoCheck on, the toggle happens on release rather than on press.
				PerformCheck();
			}
			base.OnMouseUp(e);
		}

		/// <inheritdoc/>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// A key handled by the base class or a handler is not treated as a button key.
			if (e.Handled)
				return;

			switch (e.KeyCode)
			{
				case Keys.Space:
				case Keys.Return:
					if (!AutoCheck)
					{
						// Space or Enter shows the pressed look while the key is held, unless
						// AutoCheck is on.
						Check = true;
					}
					e.Handled = true;
					break;
			}
		}

		/// <inheritdoc/>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);

			if (e.Handled)
				return;

			switch (e.KeyCode)
			{
				case Keys.Space:
				case Keys.Return:
					if (!AutoCheck)
					{
						Check = false;
					}
					else
					{
						PerformCheck();
					}
					// The click fires on key release, after the pressed look is cleared or the
					// check state is toggled.
					PerformClick();
					e.Handled = true;
					break;
			}
		}

		internal override void SetDefaultAppearance(UIElementAppearance p, Renvaren.UIElements.Themes.UIStyle style)
		{
			style.DefaultColors.DefaultButtonAppearance (p,1);

			// A negative theme radius means the theme sets none, so the current corner radius is
			// kept.
			if (style.Theme.DefaultCornerRadius >= 0)
				this.m_roundedCornerRadius = (short)style.Theme.DefaultCornerRadius;

			this.m_textAlignment = Alignment.MiddleCenter;
		}

		private int m_pressedContentOffset = Constants.DPIScaleX(1);
		static bool bOldCheck;
	}
}
