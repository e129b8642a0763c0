/*
 * A typed list of OptionLabel items belonging to one OptionSection. The insert, remove, set and
 * clear hooks attach each item to this collection through SetParentCollection and report additions
 * and removals to the UIOptionView. The view is reached through section, then section collection,
 * then view. Lookups by index or name return a fallback instead of throwing, and assignments to
 * missing entries are ignored. XML reading and writing are handed to UIReader and UIWriter with
 * "OptionItem" as the element name.
 */
using System;
using System.Collections;

namespace Renvaren.UIElements
{
    /// <summary>
    /// Encapsulates items to show, as a collection of OptionItem objects.
    /// </summary>	
    [System.ComponentModel.Editor(typeof(Renvaren.UIElements.Design.OptionItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class OptionItemCollection : CollectionBase, IUISerializable
    {
        /// <summary>
        /// Set by the constructor and possibly null. Sections and Owner then return null, and no
        /// add or remove events are raised.
        /// </summary>
        internal OptionSection m_section;

        public OptionItemCollection(OptionSection owner)
            : base()
        {
            m_section = owner;
        }

        public OptionSectionCollection Sections
        {
            get
            {
                if (m_section == null)
                    return null;

                return m_section.Owner;
            }
        }

        public UIOptionView Owner
        {
            get
            {
                // Either link in the chain may be missing while a section is not yet placed in a
                // view. Both cases yield null.
                if (m_section == null || m_section.Owner == null)
                    return null;

                return m_section.Owner.m_owner;
            }
        }

        public int Add(OptionLabel value)
        {
            return List.Add(value);
        }

        public void Insert(int index, OptionLabel value)
        {
            List.Insert(index, value);
        }

        public void Remove(OptionLabel value)
        {
            List.Remove(value);
        }

        public bool Contains(OptionLabel value)
        {
            return List.Contains(value);
        }

        public int IndexOf(OptionLabel value)
        {
            return List.IndexOf(value);
        }

        public OptionLabel this[int index]
        {
            get
            {
                // An out-of-range index returns OptionLabel.Empty rather than throwing or
                // returning null. The setter silently ignores out-of-range indexes.
                if (index >= 0 && index < List.Count)
                    return (OptionLabel)InnerList[index];
                else
                    return OptionLabel.Empty;
            }
            set
            {
                if (index >= 0 && index < List.Count)
                    List[index] = value;
            }
        }

        public OptionLabel this[string name]
        {
            get
            {
                // Uses a case-sensitive ordinal comparison and returns the first match. If nothing
                // matches, the getter returns null and the setter changes nothing.
                for (int i = 0; i < this.Count; ++i)
                {
                    OptionLabel item = InnerList[i] as OptionLabel;

                    if (item != null)
                    {
                        if (string.Equals(item.Name, name))
                            return item;
                    }
                }

                return null;
            }
            set
            {
                for (int i = 0; i < this.Count; ++i)
                {
                    OptionLabel item = InnerList[i] as OptionLabel;

                    if (item != null)
                    {
                        if (string.Equals(item.Name, name))
                        {
                            // Only the first item with that name is replaced.
                            List[i] = value;
                            return;
                        }
                    }
                }
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // The item is attached before the view is told, so handlers of OnItemAdded already see
            // its parent collection set.
            OptionLabel item = (OptionLabel)value;
            if (item != null)
            {
                item.SetParentCollection(this);

                if (Owner != null)
                    Owner.OnItemAdded(new UIOptionItemEventArgs(item, this.Sections));
            }
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OptionLabel item = (OptionLabel)value;
            if (item != null)
            {
                // The reverse order of insert: the view hears of the removal while the item is
                // still attached, and only then is the item detached.
                if (Owner != null)
                    Owner.OnItemRemoved(new UIOptionItemEventArgs(item, Sections));

                item.SetParentCollection(null);
            }
            base.OnRemoveComplete(index, value);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // An indexer assignment replaces the item: the old one is detached and reported as
            // removed, the new one attached and reported as added.
            this.OnRemoveComplete(index, oldValue);
            this.OnInsertComplete(index, newValue);
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Runs before the list is emptied, so every item can still be read by index, reported as
        /// removed and detached.
        /// </summary>
        protected override void OnClear()
        {
            for (int i = 0; i < this.Count; ++i)
            {
                this.OnRemoveComplete(i, this[i]);
            }
            base.OnClear();
        }

        #region IUISerializable Members

        public void ReadXml(UIReader reader)
        {
            reader.ReadCollection(this, "OptionItem");
        }

        public void WriteXml(UIWriter writer, string name)
        {
            writer.WriteCollection(this, name, "OptionItem", false);
        }

        #endregion
    }

    /// <summary>
    /// Names the affected item and the section collection it sits in, not the single section that
    /// holds it.
    /// </summary>
    public class UIOptionItemEventArgs
    {
        private OptionSectionCollection m_section;
        private OptionLabel m_item;

        public UIOptionItemEventArgs(OptionLabel element, OptionSectionCollection section)
        {
            m_item = element;
            m_section = section;
        }

        public OptionLabel Item
        {
            get { return m_item; }
        }

        public OptionSectionCollection Section
        {
            get { return m_section; }
        }
    }
}
