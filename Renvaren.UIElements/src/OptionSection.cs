/*
 * A named group of option labels inside a view. It owns an item collection created on first access
 * and links back to the section collection that holds it. It stores layout settings such as label
 * type, label cell width, spacing, text alignment and wrapping. Redraws and layout updates are
 * sent to the view reached through the item collection. A section with no attached items therefore
 * redraws nothing. Clicks on its items are passed on as the ItemClicked event with the view as
 * sender.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using Renvaren.Drawing;

namespace Renvaren.UIElements
{
    /// <summary>
    /// Encapsulates sections to show, as a object of SectionItem.
    /// </summary>	
    [Designer(typeof(Renvaren.UIElements.Design.OptionItemDesigner), typeof(IDesigner))]
    public class OptionSection : OptionItem
    {
        //ITEM /////////////////////////////////////////////////////
        #region Constructor, Destructor

        public OptionSection()
            : base() 
        {
            m_optionRowType = OptionLabelType.Default;
        }

        public OptionSection(OptionLabelType type)
            : base()
        {
            m_optionRowType = type;
        }

        protected override void Dispose(bool disposing)
        {
            // Items are disposed first. Clear then reports each one as removed and detaches it
            // through the item collection's hooks. Finally the section drops its items and owner.
            if (disposing && m_items != null)
            {
                for (int i = m_items.Count - 1; i >= 0; i--)
                    m_items[i].Dispose();

                m_items.Clear();
            }
            m_items = null;
            m_owner = null;
            base.Dispose(disposing);
        }
        
        #endregion

        #region Properties and methods
        private OptionSectionCollection m_owner;
        private OptionItemCollection m_items;
        private OptionLabelType m_optionRowType;
        private int m_spacing;
        private Alignment m_textAlignment = Alignment.BottomRight;

        /// <summary>
        /// Starts at the serialization default, 60 scaled to the screen DPI (90 at 150%).
        /// </summary>
        internal int m_LabelWidth = Constants.DPIScaleX(60);

        /// <summary>
        /// This constructor attaches to a section collection directly and does not set
        /// m_optionRowType.
        /// </summary>
        public OptionSection(OptionSectionCollection owner)
            : base()
        {
            this.SetOwner(owner);
        }

        /// <summary>
        /// Called by OptionSectionCollection when the section is inserted (with the collection) or
        /// removed (with null).
        /// </summary>
        internal void SetOwner(OptionSectionCollection owner)
        {
            m_owner = owner;
        }
        public override void Invalidate()
        {
            // Nothing is drawn until Items has been read and its section is linked to a view. The
            // view is asked to redraw only this section.
            if (m_items != null && m_items.Owner != null)
                m_items.Owner.Invalidate(this);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OptionSectionCollection Owner { get { return m_owner; } }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance")]
        public OptionItemCollection Items
        {
            get
            {
                // Created on first access, so Invalidate, Spacing and Dispose treat a never-read
                // Items as empty.
                if (m_items == null)
                    m_items = new OptionItemCollection(this);

                return m_items;
            }
        }

        #endregion

        #region Properties

        [XmlAttribute, DefaultValue(false), Category("Behavior"), Description("Wrap text string.")]
        public bool WrapText
        {
            get { return ((m_flags & InternalOptionItemFlags.MultilineText) != 0);  }
            set
            {
                if (WrapText != value)
                {
                    if (value)
                        m_flags |= InternalOptionItemFlags.MultilineText;
                    else
                        m_flags &= ~(InternalOptionItemFlags.MultilineText);

                    // When AutoHeight is on, the heights are recalculated, since wrapping changes
                    // the number of text lines. Otherwise a redraw is enough.
                    if ((m_flags & InternalOptionItemFlags.AutoHeight) != 0)
                        RefreshAutoHeight();
                    else
                        this.Invalidate();
                }
            }
        }

        [XmlIgnore, Category("Appearance")]
        public virtual Alignment TextAlignment
        {
            get { return m_textAlignment; }
            set
            {
                if (m_textAlignment != value)
                {
                    m_textAlignment = value;
                    Invalidate();
                }
            }
        }

        [XmlAttribute, Category("Appearance")]
        public OptionLabelType OptionLabelType
        {
            get { return m_optionRowType; }
            set
            {
                if (m_optionRowType != value)
                {
                    m_optionRowType = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Used by the designer's ShouldSerialize and Reset pattern. The label type is written only
        /// when it differs from Default, and Reset puts it back through the property so a redraw
        /// follows.
        /// </summary>
        protected virtual bool ShouldSerializeOptionLabelType()
        {
            return (m_optionRowType != OptionLabelType.Default);
        }

        public virtual void ResetOptionLabelType()
        {
            this.OptionLabelType = OptionLabelType.Default;
        }

        /// <summary>
        /// Gets or sets the width of the label cell.
        /// </summary>
        [XmlAttribute, Category("Appearance")]
        public int LabelCellWidth
        {
            get { return m_LabelWidth; }
            set
            {
                if (m_LabelWidth != value)
                {
                    m_LabelWidth = value;
                    Invalidate();
                }
            }
        }

        protected bool ShouldSerializeLabelCellWidth()
        {
            // The default is compared after DPI scaling. A width equal to the scaled 60 on the
            // current screen is not serialized.
            return (m_LabelWidth != Constants.DPIScaleX(60));
        }

        /// <summary>
        /// Gets or sets the spacing.
        /// </summary>
        [XmlAttribute, DefaultValue(0), Category("Appearance")]
        public int Spacing
        {
            get { return m_spacing; }
            set
            {
                // Spacing changes the positions of rows, so the whole view layout is updated
                // instead of just redrawing this section.
                if (m_spacing != value)
                {
                    m_spacing = value;
                    if (m_items != null && m_items.Owner != null)
                        m_items.Owner.UpdateLayout();
                }
            }
        }

        #endregion

        #region Events

        public event UIOptionActionEventArgsHandler ItemClicked;
        
        /// <summary>
        /// The sender is the view reached through m_owner. When a handler is attached, the section
        /// must already belong to a section collection.
        /// </summary>
        internal void OnItemClick(OptionLabel item)
        {
            if (ItemClicked != null)
                ItemClicked(this.m_owner.Owner, new UIOptionActionEventArgs(item));
        }

        #endregion

    }

    /// <summary>
    /// Wraps the single section reported to the view's section added and removed notifications.
    /// </summary>
    public class UIOptionSectionEventArgs
    {
        private OptionSection m_item;

        public UIOptionSectionEventArgs(OptionSection element)
        {
            m_item = element;
        }

        public OptionSection OptionSection
        {
            get { return m_item; }
        }
    }

}
