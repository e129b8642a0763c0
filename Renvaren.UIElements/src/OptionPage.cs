/*
 * A page entry that owns a collection of OptionSection objects, created on first access. The
 * sections' view owner is kept equal to the view of the collection this page sits in, and is
 * re-pointed whenever that collection changes. Disposing the page disposes and removes all its
 * sections.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Renvaren.UIElements
{
    [Designer(typeof(Renvaren.UIElements.Design.OptionPageDesigner), typeof(IDesigner))]
    public class OptionPage : OptionBasePage
    {
        //ITEM /////////////////////////////////////////////////////
        #region Constructor, Destructor
        public OptionPage()
            : base()
        {
        }

        /// <summary>
        /// Adopts an existing section collection instead of creating one on first access.
        /// </summary>
        internal OptionPage(OptionSectionCollection sections)
            : base()
        {
            m_sections = sections;
        }

        public OptionPage(string title)
            : base(title)
        {
        }

        public OptionPage(OptionLabelType type, string title, string subtitle)
            : base(type, title, subtitle)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_sections != null)
            {
                // Each section is disposed first. Clear then runs the collection's OnClear hook,
                // which reports every section as removed and detaches it.
                for (int i = m_sections.Count - 1; i >= 0; i--)
                    m_sections[i].Dispose();

                m_sections.Clear();
            }
            // Dropped even when not disposing, so the page never keeps its sections after Dispose.
            m_sections = null;
            
            base.Dispose(disposing);
        }
        #endregion

        #region Properties and methods

        private OptionSectionCollection m_sections;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance")]
        public OptionSectionCollection Sections
        {
            get
            {
                // Created with the view of the page's parent collection, or with a null view if
                // the page is not in a collection yet.
                if (m_sections == null)
                    m_sections = new OptionSectionCollection(this.ParentCollection != null ? this.ParentCollection.Owner : null);

                return m_sections;
            }
        }

        protected override void OnParentCollectionChanged(EventArgs e)
        {
            // Reading Sections creates the collection if needed. SetOwner then hands the new view,
            // or null, to the sections and re-attaches their items.
            Sections.SetOwner(this.ParentCollection != null ? this.ParentCollection.Owner : null);
            base.OnParentCollectionChanged(e);
        }

        #endregion

    }
}
