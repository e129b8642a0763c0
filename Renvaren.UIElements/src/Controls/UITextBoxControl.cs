using System;
using System.ComponentModel.Design;

using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing;
using Renvaren.UIElements;
using System.ComponentModel;

namespace Renvaren.UIElements.Controls
{
	/// <summary>
	/// A multiline TextBox class that allows font attributes to be specified.
	/// </summary>
	[Docking(System.Windows.Forms.DockingBehavior.Never)]
	public class UITextBoxControl : UIElementControl
	{
		/// <summary>
		/// This is the typed reference to the hosted box. All state lives in that box, and this
		/// class keeps no values of its own.
		/// </summary>
		private UITextBox m_textBox;

		/// <summary>
		/// The wrapped UITextBox is created here and passed to the base class. It is read back from
		/// UIControl next, so both references point to the same instance.
		/// </summary>
		public UITextBoxControl(): base(new UITextBox())
		{
			// The cast assumes that UIControl returns the instance passed to the base constructor.
			// Every property and method below forwards to this field and relies on that.
			m_textBox = (UITextBox)UIControl;
		}

		/// <summary>
		/// Indicates if return characters are accepted as input for multiline edit controls.
		/// </summary>
		[Category("Behavior")]
		[Description("Indicates if return characters are accepted as input for multiline edit controls.")]
		[DefaultValue(true)]
		public bool AcceptsReturn {
            get { return m_textBox.AcceptsReturn; }
            set { m_textBox.AcceptsReturn = value; }
		}

        /// <summary>
        /// Returns the starting position of text selected in the edit control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
        {
            get { return m_textBox.SelectionStart; }
            set { m_textBox.SelectionStart = value; }
        }

        /// <summary>
        /// Returns the total length of the currently selected text.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
        {
            get { return m_textBox.SelectionLength; }
            set { m_textBox.SelectionLength = value; }
        }

        /// <summary>
        /// Returns the currently selected string in the edit control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get { return m_textBox.SelectedText; }
            set { m_textBox.SelectedText = value; }
        }

		/// <summary>
		/// Indicates that the selection should be hidden when the edit control loses focus.
		/// </summary>
		[Category("Behavior")]
		[Description("Indicates that the selection should be hidden when the edit control loses focus.")]
		[DefaultValue(true)]
		public bool HideSelection
		{
			get { return m_textBox.HideSelection; }
			set { m_textBox.HideSelection = value; }
		}

		/// <summary>
		/// The background color used to display selected text in the control.
		/// </summary>
		[Category("Appearance"), Description("The background color used to display selected text in the control."), DefaultValue(typeof(Color), "Highlight")]
		public Color SelectedBackColor
		{
			get { return m_textBox.SelectedBackColor; }
			set { m_textBox.SelectedBackColor = value; }
		}


		/// <summary>
		/// The foreground color used to display selected text in the control.
		/// </summary>
		[Category("Appearance"), Description("The foreground color used to display selected text in the control."), DefaultValue(typeof(Color), "HighlightText")]
		public Color SelectedForeColor
		{
			get { return m_textBox.SelectedForeColor; }
			set { m_textBox.SelectedForeColor = value; }
		}

		/// <summary>
		/// The default text contained in the control when the Text is empty.
		/// </summary>
		[Category("Appearance"), Description("The default text contained in the control when the Text is empty."), DefaultValue("")]
		public virtual string DefaultText
		{
			get { return m_textBox.DefaultText; }
			set { m_textBox.DefaultText = value; }
		}

		/// <summary>
		/// Determines whether the default text is visible or hidden.
		/// </summary>
		[
		  Category("Appearance"),
		  Description("Determines whether the default text is visible or hidden.")
		]
		public UITextBoxDefaultTextVisibleMode DefaultTextVisibleMode
		{
			get { return m_textBox.DefaultTextVisibleMode; }
			set { m_textBox.DefaultTextVisibleMode = value; }
		}

		/// <summary>
		/// The color used to display default text in the control.
		/// </summary>
		[Category("Appearance"), Description("The color used to display default text in the control."), DefaultValue(typeof(Color), "GrayText")]
		public Color DefaultTextColor
		{
			get { return m_textBox.DefaultTextColor; }
			set { m_textBox.DefaultTextColor = value; }
		}

		/// <summary>
		/// The font used to display default text in the control.
		/// </summary>
		[Category("Appearance"), Description("The font used to display default text in the control."), DefaultValue(typeof(Font), "Microsoft Sans Serif, 8.25pt, style=Italic")]
		public Font DefaultTextFont
		{
			get { return m_textBox.DefaultTextFont; }
			set { m_textBox.DefaultTextFont = value; }
		}

		/// <summary>
		/// The width, in pixels, of the caret in the edit control.
		/// </summary>
		[Category("Appearance"), Description("The width, in pixels, of the caret in the edit control."), DefaultValue(2)]
		public int CaretWidth
		{
			get { return m_textBox.CaretWidth; }
			set { m_textBox.CaretWidth = value; }
		}

		/// <summary>
		/// The color of the caret in the edit control.
		/// </summary>
		[Category("Appearance"), Description("The color of the caret in the edit control."), DefaultValue(typeof(Color), "WindowText")]
		public Color CaretColor
		{
			get { return m_textBox.CaretColor; }
			set { m_textBox.CaretColor = value; }
		}

		/// <summary>
		/// Controls whether the text of the edit control can span more than one line.
		/// </summary>
		[Category("Behavior")]
		[Description("Controls whether the text of the edit control can span more than one line.")]
		[DefaultValue(false)]
		public bool Multiline
		{
            get { return m_textBox.Multiline; }
            set { m_textBox.Multiline = value; }
		}

		/// <summary>
		/// Indicates if lines are automatically word-wrapped for multiline edit controls.
		/// </summary>
		[Category("Behavior")]
		[Description("Indicates if lines are automatically word-wrapped for multiline edit controls.")]
		[DefaultValue(true)]
		public bool WordWrap
		{
            get { return m_textBox.WordWrap; }
            set { m_textBox.WordWrap = value; }
		}

		/// <summary>
		/// Controls whether the text in the edit control can be changed or not.
		/// </summary>
		[Category("Behavior")]
		[Description("Controls whether the text in the edit control can be changed or not.")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return m_textBox.ReadOnly; }
			set { m_textBox.ReadOnly = value; }
		}

		/// <summary>
		/// Specifies the maximum number of characters that can be entered into the edit control.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies the maximum number of characters that can be entered into the edit control.")]
		[DefaultValue(32767)]
		public int MaxLength
		{
			get { return m_textBox.MaxLength; }
			set { m_textBox.MaxLength = value; }
		}

		/// <summary>
		/// Indicates if all characters should be left alone, converted to uppercase or lowercase, or restricted to numeric.
		/// </summary>
		[Category("Behavior")]
		[Description("Indicates if all characters should be left alone, converted to uppercase or lowercase, or restricted to numeric.")]
		public UITextBoxCharacterCasing CharacterCasing
		{
			get { return m_textBox.CharacterCasing; }
			set { m_textBox.CharacterCasing = value; }
		}

		/// <summary>
		/// Indicates the character to display for password input.
		/// </summary>
		[Category("Behavior")]
		[Description("Indicates the character to display for password input.")]
		[DefaultValue('\0')]
		public char PasswordChar
		{
			get { return m_textBox.PasswordChar; }
			set { m_textBox.PasswordChar = value; }
		}

		/// <summary>
		/// The collection of UIButons that are shown in edit control.
		/// </summary>
		[Category("Behavior")]
		[Description("The collection of UIButons that are shown in edit control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UITextBoxButtonCollection Buttons
		{
			// The collection is returned by reference with no setter. Content serialization makes
			// the designer write the individual buttons into it rather than assign a new
			// collection.
			get { return m_textBox.Buttons; }
		}

		/// <summary>
		/// The space between buttons.
		/// </summary>
		[Category("Behavior")]
		[Description("The space between buttons.")]
		[DefaultValue(5)]
		public int ButtonSpace
		{
			get { return m_textBox.ButtonSpace; }
			set { m_textBox.ButtonSpace = value; }
		}

		/// <summary>
		/// The space between buttons and text.
		/// </summary>
		[Category("Behavior")]
		[Description("The space between buttons and text.")]
		[DefaultValue(5)]
		public int ButtonTextSpace
		{
			get { return m_textBox.ButtonTextSpace; }
			set { m_textBox.ButtonTextSpace = value; }
		}

		/// <summary>
		/// The accept button of the edit control.If this is set, the button is "clicked" whenever the user presses the 'ENTER' key.
		/// </summary>
		[Category("Behavior")]
		[Description("The accept button of the edit control.If this is set, the button is 'clicked' whenever the user presses the 'ENTER' key.")]
		public UIButton AcceptButton
		{
			get { return m_textBox.AcceptButton; }
			set { m_textBox.AcceptButton = value; }
		}

		/// <summary>
		/// Indicates whether the AcceptButton property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeAcceptButton()
		{
			// AcceptButton has no DefaultValue attribute, so this method and ResetAcceptButton
			// below tell the designer to write the property only when a button is set. Reset
			// restores it to null.
			return AcceptButton != null;
		}

		/// <summary>
		/// Resets the AcceptButton property to its default value.
		/// </summary>
		public virtual void ResetAcceptButton()
		{
			// This setter goes through the AcceptButton property, so any side effects of
			// UITextBox.AcceptButton still apply on reset.
			AcceptButton = null;
		}

		/// <summary>
		/// The text associated with this control.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			// Text is overridden only to change its designer attributes, so it shows in the
			// property grid and is serialized. Reading and writing still go through the base
			// control.
			get { return base.Text; }
			set { base.Text = value; }
		}

		/// <summary>
		/// Returns if there is a selected text in the edit.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsTextSelection
		{
			get { return m_textBox.IsTextSelection; }
		}

		/// <summary>
		/// Sets or retrieves the way how text selection is conducted
		/// </summary>
        [Category("Behavior")]
		public UITextBoxSelectionMode TextSelectionMode
		{
			get { return m_textBox.TextSelectionMode; }
			set { m_textBox.TextSelectionMode = value; }
		}
		

		/// <summary>
		/// Selects all the text in the edit control.
		/// </summary>
		public void SelectAll()
		{
			// The length comes from this control's Text, not from the wrapped box. This assumes
			// both hold the same string. For an empty Text the call is Select(0, 0).
			this.m_textBox.Select(0, this.Text.Length);
		}


		/// <summary>
		/// Selects edit control selection.
		/// </summary>
		/// <param name="selStart">Selection start.</param>
		/// <param name="selLength">Selection length.</param>
		public void Select(int selStart, int selLength)
		{
			// The values are passed through unchecked. Range handling for negative or too-large
			// values is left to UITextBox.Select.
			this.m_textBox.Select(selStart, selLength);
		}

		/// <summary>
		/// Begins text selection for controls with non-trivial TextSelectionMode (i.e. not Input or Manual).
		/// </summary>
		public void BeginTextSelection()
		{
			m_textBox.BeginTextSelection();
		}

		/// <summary>
		/// Ends text selection.
		/// </summary>
		public void EndTextSelection()
		{
			m_textBox.EndTextSelection();
		}

		/// <summary>
		/// Pastes text from clipboard to current position of cursor.
		/// If some text is selected then selected text is replaced with new text.
		/// </summary>
		public void Paste()
		{
			m_textBox.Paste();
		}

		/// <summary>
		/// Pastes specified string to current position of cursor.
		/// If some text is selected then selected text is replaced with new text.
		/// </summary>
		/// <param name="str">String to be pasted.</param>
		public void Paste(string str)
		{
			m_textBox.Paste(str);
		}

		/// <summary>
		/// Pastes specified string to current position of cursor.
		/// If some text is selected then selected text is replaced with new text.
		/// Also selects pasted text if parameter <em>selectStr is true</em>.
		/// </summary>
		/// <param name="str">String to be pasted.</param>
		/// <param name="selectStr">Select string after paste.</param>
		public void Paste(string str, bool selectStr)
		{
			m_textBox.Paste(str, selectStr);
		}

		/// <summary>
		/// Scroll content of text box to make caret visible.
		/// </summary>
		public void ScrollToCaret()
		{
			m_textBox.ScrollToCaret();
		}

		/// <summary>
		/// Occurs when the button is clicked.
		/// </summary>
		[Category("Action")]
		[Description("Occurs when the button is clicked.")]
		public event UITextBoxButtonEventHandler ButtonClick
		{
			// The handler is attached to the wrapped box, so the sender seen by subscribers is
			// whatever UITextBox raises, not this control.
			add { m_textBox.ButtonClick += value; }
			remove { m_textBox.ButtonClick -= value; }
		}

		/// <summary>
		/// Gets or sets the scroll position of the edit control content.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Point ScrollPosition
        {
            get { return m_textBox.ScrollPosition; }
            set { m_textBox.ScrollPosition = value; }
        }

		/// <summary>
		/// Indicates whether to automatically hide scroll buttons.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use property \"ScrollBarsMode=ScrollBarsMode.AutoHide\" instead of \"AutoHideScrollers\" ")]
		[System.Xml.Serialization.XmlIgnore]
		public bool AutoHideScrollers
		{
            // The null checks let this run before the wrapped box is assigned. The getter then
            // reports false and the setter does nothing.
            get { return m_textBox != null && m_textBox.ScrollBarsMode == ScrollBarsMode.AutoHide; }
			set 
			{
				// Setting true maps to AutoHide and setting false maps to None. Any other
				// ScrollBarsMode set earlier is overwritten, and the getter reports false for
				// every mode except AutoHide.
				if (m_textBox != null)
                    m_textBox.ScrollBarsMode = value ? ScrollBarsMode.AutoHide : ScrollBarsMode.None;
			}
		}

        /// <summary>
        /// Indicates whether to use scrollbars and how to use them in case the content does not fit the control's size.
        /// </summary>
        [Category("Scrollbars")]
        public ScrollBarsMode ScrollBarsMode
        {
            // With no wrapped box this reports None, and the setter below drops the value instead
            // of storing it.
            get { return m_textBox == null ? ScrollBarsMode.None : m_textBox.ScrollBarsMode; }
            set { if (m_textBox != null) m_textBox.ScrollBarsMode = value; }
        }

        /// <summary>
        /// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
        /// </summary>
        /// <param name="keyData">One of the System.Windows.Forms.Keys values.</param>
        /// <returns>true if the specified key is a regular input key; otherwise, false.</returns>
        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            // The base result is computed from the unmodified keyData, before Shift is stripped,
            // so keys the base class already treats as input stay input keys.
            bool res = base.IsInputKey(keyData);

            // Shift is cleared only for the arrow-key test below, so Shift+Up, Shift+Down,
            // Shift+Left and Shift+Right also count as input keys and reach the edit control for
            // extending a selection. Without this, Shift+Left (Keys.Left | Keys.Shift) would not
            // equal Keys.Left, and the form could take those keys for focus navigation.
            if ((keyData & Keys.Shift) == Keys.Shift)
                keyData &= ~Keys.Shift;

            // Other modifiers are not stripped, so Ctrl+Left or Alt+Up only pass if the base class
            // already accepts them.
            return res || keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right;
        }
        
	}
}
