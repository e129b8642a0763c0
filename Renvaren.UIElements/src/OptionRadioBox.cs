/*
 * A check-box option that acts as a radio button among the other radio boxes in the same parent
 * collection. Checking one clears the pressed button of every sibling radio box.
 * AutoBackOnPrevPage, ModifyParentsLabel and ModifyParentsText are each kept as one bit in the
 * inherited m_flags. The on-screen element is a fixed-size UIRadioButton at the right edge of the
 * row.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using Renvaren.Drawing;

namespace Renvaren.UIElements
{
    public class OptionRadioBox : OptionCheckBox
    {
        /// <summary>
        /// Automatically opening previous page after clicking the element .
        /// </summary>
        [XmlAttribute, Category("Behavior"), DefaultValue(false), Description("Open previous page after click.")]
        public bool AutoBackOnPrevPage
        {
            // True only when this bit is set. The setter sets or clears just this bit and leaves
            // the other flags as they are.
            get { return ((m_flags & InternalOptionItemFlags.AutoBackOnPrevPage) == InternalOptionItemFlags.AutoBackOnPrevPage); }
            set
            {
                if (value)
                    m_flags |= InternalOptionItemFlags.AutoBackOnPrevPage;
                else
                    m_flags &= ~InternalOptionItemFlags.AutoBackOnPrevPage;
            }
        }

        /// <summary>
        /// Modify 'Label' of parent.
        /// </summary>
        [XmlAttribute, Category("Behavior"), DefaultValue(false), Description("This 'Text' value will be set as parent's 'Label'.")]
        public bool ModifyParentsLabel
        {
            get { return ((m_flags & InternalOptionItemFlags.ModifyParentsLabel) == InternalOptionItemFlags.ModifyParentsLabel); }
            set
            {
                if (value)
                    m_flags |= InternalOptionItemFlags.ModifyParentsLabel;
                else
                    m_flags &= ~InternalOptionItemFlags.ModifyParentsLabel;
            }
        }

        /// <summary>
        /// Modify 'Text' of parent.
        /// </summary>
        [XmlAttribute, Category("Behavior"), DefaultValue(false), Description("This 'Text' value will be set as parent's 'Text'.")]
        public bool ModifyParentsText
        {
            get { return ((m_flags & InternalOptionItemFlags.ModifyParentsText) == InternalOptionItemFlags.ModifyParentsText); }
            set
            {
                if (value)
                    m_flags |= InternalOptionItemFlags.ModifyParentsText;
                else
                    m_flags &= ~InternalOptionItemFlags.ModifyParentsText;
            }
        }

        [XmlIgnore]
        public override bool Checked
        {
            get
            {
                return base.Checked;
            }
            set
            {
                // Nothing happens unless the state actually changes. With a parent collection the
                // changing event may cancel the change or replace the new value. Without one the
                // call is handed to the base check box.
                bool isChecked = this.Checked;
                if (isChecked != value)
                {
                    if (ParentCollection != null)
                    {
                        UIOptionItemChangingEventArgs e = new UIOptionItemChangingEventArgs(this, isChecked, value);
                        OnItemChanging(e);
                        if (e.Cancel)
                            return;
                        value = (bool)e.NewValue;

                        // Walks every item in the parent collection and skips anything that is not
                        // a radio box with a UIButton right control. Example: with A, B and C
                        // where B is pressed, setting C to true unchecks B's button, checks C's,
                        // and leaves A alone.
                        for (int i = 0; i < ParentCollection.Count; ++i)
                        {
                            OptionLabel item = ParentCollection[i];
                            if (item is OptionRadioBox)
                            {
                                UIElement element = item.RightControl;
                                if (element != null && element is UIButton)
                                {
                                    if (item != this)
                                    {
                                        // Only siblings that are currently pressed are unchecked
                                        // and redrawn.
                                        if (((UIButton)element).IsPressed)
                                        {
                                            ((UIButton)element).Check = false;
                                            item.Invalidate();
                                        }
                                    }
                                    else
                                    {
                                        ((UIButton)element).Check = value;
                                        item.Invalidate();
                                    }
                                }
                            }
                        }

                        // Raised once, after all siblings are updated.
                        OnItemChanged(new UIOptionActionEventArgs(this));
                    }
                    else
                        base.Checked = value;

                    // Redrawn in both branches.
                    this.Invalidate();
                }
            }
        }

        protected override UIElement OnCreateElement()
        {
            // Not focusable and not auto-sized. The size is the checked image's size, or the
            // default size if there is no image, plus border and padding. It is placed
            // right-aligned and vertically centred.
            UIRadioButton el = new UIRadioButton();
            el.CheckAlign = Alignment.MiddleCenter;
            el.IsFocusable = false;
            el.AutoSize = false;
            Size size;
            if (el.CheckedButtonImage != null)
                size = el.CheckedButtonImage.Size;
            else
                size = el.DefaultSize;
            el.AddBorderAndPadding(ref size);

            el.FocusedBackground.BorderThickness = 0;
            el.Layout = new ElementLayout(HAlignment.Right, VAlignment.Center, Thickness.Empty, size);

            return el;
        }
    }
}
