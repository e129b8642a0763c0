/*
 * An option label whose text is edited in place in a UITextBox held as the right control.
 * Selecting the row sets EditMode. Entering edit mode fills the box with the title, puts the caret
 * at the end and shows and focuses the box. Leaving edit mode copies the box text back through
 * Text, hides the box and returns focus to the parent. While editing, Text reads the box directly.
 * A password character masks the displayed value with six characters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Renvaren.Drawing;

namespace Renvaren.UIElements
{
    public class OptionTextBox : OptionLabel
    {
        #region Constructor, Destructor
        public OptionTextBox()
            : base()
        {
        }

        #endregion

        #region Properties and methods

        [XmlIgnore]
        public bool EditMode
        {
            get { return ((m_flags & InternalOptionItemFlags.EditMode) == InternalOptionItemFlags.EditMode); }
            set
            {
                // Only a real change does anything.
                if (EditMode != value)
                {
                    UITextBox textbox = (UITextBox)RightControl;

                    // A disabled item takes the leave branch even when edit mode is requested, so
                    // the flag stays clear.
                    if (value && this.Enabled)
                    {
                        m_flags |= InternalOptionItemFlags.EditMode;

                        if (textbox != null)
                        {
                            // The box is put into its parent's control first if it has no control
                            // of its own yet.
                            if ((textbox.m_control == null) && (textbox.m_parent != null) && (textbox.m_parent.m_control != null))
                            {
                                textbox.SetContainer(textbox.m_parent.m_control, textbox.m_parent);
                            }

                            // The Template flag is cleared while editing and set again when
                            // editing ends.
                            textbox.SetFlags(ElementInternalFlags.Template, false);
                            textbox.Text = m_title;
                            textbox.SelectionStart = textbox.Text.Length;
                            textbox.Multiline = WrapText;
                            textbox.Visible = true;
                            textbox.Focus();
                        }
                    }
                    else
                    {
                        // The flag is cleared first, so the Text assignment below compares against
                        // m_title rather than the live box text.
                        m_flags &= ~InternalOptionItemFlags.EditMode;

                        if (textbox != null && textbox.ElementIsVisible)
                        {
                            // Going through Text raises the changing event. If a handler cancels,
                            // m_title keeps its old value.
                            Text = textbox.Text;
                            textbox.SetFlags(ElementInternalFlags.Template, true);
                            textbox.Visible = false;
                            textbox.Parent.Focus();
                            // With AutoHeight on, the view recalculates sizes. If it reports a
                            // change, the RecalculateControl flag is set. The method then returns
                            // early, skipping the final Invalidate.
                            if ((m_flags & InternalOptionItemFlags.AutoHeight) != 0)
                            {
                                UIOptionView ov = (UIOptionView)textbox.Parent;
                                if (ov != null)
                                {
                                    if (ov.RecalculateAutoSizes(this))
                                        this.m_flags |= InternalOptionItemFlags.RecalculateControl;
                                    return;
                                }
                            }
                        }
                    }
                    Invalidate();
                }
            }
        }

        [XmlAttribute, Category("Behavior"), Description("Indicates the character to display for password input."), DefaultValue('\0')]
        public char PasswordChar
        {
            // Both accessors read RightControl without a null check, so they require the text box
            // element to exist.
            get { return ((UITextBox)this.RightControl).PasswordChar; }
            set
            {
                ((UITextBox)this.RightControl).PasswordChar = value;
                this.Invalidate();
            }
        }

        internal override string DisplayText
        {
            get 
            {
                UITextBox textbox = (UITextBox)this.RightControl;
                // A non-empty masked title always shows exactly six mask characters. Example:
                // "abc" with '*' displays "******". An empty or null title is returned unchanged.
                if (textbox != null && textbox.PasswordChar != 0
                    && !string.IsNullOrEmpty(m_title))
                    return new String(textbox.PasswordChar, 6);
                return m_title;
            }
        }

        [XmlAttribute]
        public override string Text
        {
            get 
            {
                UITextBox textbox = (UITextBox)this.RightControl;
                // While editing, the live box text is returned. Otherwise the title is returned,
                // with null turned into an empty string.
                if (textbox != null && EditMode)
                {
                    return textbox.Text;
                }
                else
                {
                    return m_title != null ? m_title : string.Empty;
                }
            }
            set
            {
                if (m_title != value)
                {
                    // The changing handler may cancel or replace the value, and the final string
                    // is also pushed into the box.
                    UIOptionItemChangingEventArgs e = new UIOptionItemChangingEventArgs(this, this.m_title, value);
                    OnItemChanging(e);
                    if (e.Cancel)
                        return;

                    value = (string)e.NewValue;
                    m_title = value;

                    UITextBox textbox = (UITextBox)this.RightControl;
                    if (textbox != null)
                    {
                        textbox.Text = value;
                    }

                    // With AutoHeight on, the height is recalculated, since longer or wrapped text
                    // can change the row height. Otherwise the row is only redrawn.
                    if ((m_flags & InternalOptionItemFlags.AutoHeight) != 0)
                        RefreshAutoHeight();
                    else
                        Invalidate();
                    OnItemChanged(new UIOptionActionEventArgs(this));
                }
            }
        }

        public UITextBox TextBoxElement
        {
            get { return (UITextBox)RightControl; }
        }

        [XmlAttribute, DefaultValue("")]
        public string DefaultText
        {
            get
            {
                // Returns null when there is no text box. The setter is ignored in that case.
                UITextBox textbox = (UITextBox)RightControl;
                if (textbox != null)
                    return textbox.DefaultText;
                else
                    return null;
            }
            set
            {
                UITextBox textbox = (UITextBox)RightControl;
                if (textbox != null)
                {
                    textbox.DefaultText = value;
                }
            }
        }
        #endregion


        protected override UIElement OnCreateElement()
        {
            UITextBox el = new UITextBox();
            // Created hidden and transparent. Only the focused brush draws a white background with
            // a one-pixel dark grey border.
            el.Visible = false;
            el.BorderThickness = 0;
            el.Padding = new Thickness(2, 0);
            el.BackColor = Color.Transparent;
            el.DefaultTextColor = Color.DarkGray;

            UIBrush brush = el.FocusedBackground;
            brush.BorderThickness = 1;
            brush.BackColor = Color.White;
            brush.BorderColor = Color.DarkGray;

            el.Multiline = false;
            el.EnableScroll = false;
            el.Font = null;
            int borderThickness = el.BorderThickness;
            Thickness p = el.Padding;

            // The margin is the negative of border plus padding on each side, so the box grows
            // outward and its text lines up with the label text. The border was just set to 0, so
            // a left padding of 2 gives a left margin of -2.
            Thickness margin = new Thickness(-(borderThickness + p.Left), -(borderThickness + p.Top), -(borderThickness + p.Right), -(borderThickness + p.Bottom)); //set -p

            el.Layout = new ElementLayout(HAlignment.Stretch, VAlignment.Stretch, margin, Size.Empty);

            return el;
        }

        protected internal override void OnSelectionChanged(bool bSelected)
        {
            // Selecting the row starts editing, and deselecting it commits the text and stops
            // editing.
            EditMode = bSelected;
        }

        protected internal override void DrawRightControl(UIPaintEventArgs e, Rectangle rect, Point pos)
        {
            // The text box is drawn only while editing, or when the text is empty and DefaultText
            // is available to show as a placeholder.
            if (EditMode || (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(DefaultText)))
            {
                base.DrawRightControl(e, rect, pos);
            }
        }
    }
}
