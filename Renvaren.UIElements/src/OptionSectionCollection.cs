/*
 * A typed list of OptionSection objects belonging to one UIOptionView. The insert, remove, set and
 * clear hooks attach each section to this collection through SetOwner and report additions and
 * removals to the view. SetOwner moves the whole tree to another view and re-attaches every item.
 * FindItem searches the items of all sections by name. XML reading and writing are handed to
 * UIReader and UIWriter with "Section" as the element name.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;

namespace Renvaren.UIElements
{
    /// <summary>
    /// Encapsulates sections, as a collection of Section objects.
    /// </summary>	
    public class OptionSectionCollection : CollectionBase, IUISerializable
    {
        /// <summary>
        /// Possibly null while the owning page is not inside a view. Add and remove notifications
        /// are then skipped.
        /// </summary>
        internal UIOptionView m_owner;

        public OptionSectionCollection(UIOptionView owner)
            : base()
        {
            m_owner = owner;
        }

        public UIOptionView Owner
        {
            get { return m_owner; }
        }

        /// <summary>
        /// After the view is replaced, each item of each section is given its section's item
        /// collection again through SetParentCollection. Reading os.Items creates an item
        /// collection for any section that lacked one.
        /// </summary>
        internal void SetOwner(UIOptionView owner)
        {
            m_owner = owner;
            foreach (OptionSection os in this)
            {
                foreach (OptionItem oi in os.Items)
                    oi.SetParentCollection(os.Items);
            }
        }

        public int Add(OptionSection value)
        {
            return List.Add(value);
        }

        public void Insert(int index, OptionSection value)
        {
            List.Insert(index, value);
        }

        public void Remove(OptionSection value)
        {
            List.Remove(value);
        }

        public bool Contains(OptionSection value)
        {
            return List.Contains(value);
        }

        public int IndexOf(OptionSection value)
        {
            return List.IndexOf(value);
        }

        public OptionSection this[int index]
        {
            get
            {
                // Out-of-range indexes return null here, unlike the item collection, which returns
                // OptionLabel.Empty.
                if (index >= 0 && index < List.Count)
                    return (OptionSection)InnerList[index];
                else
                    return null;
            }
            set
            {
                if (index >= 0 && index < List.Count)
                    List[index] = value;
            }
        }

        public OptionSection this[string name]
        {
            get
            {
                // Uses a case-sensitive ordinal comparison on section names and returns the first
                // match. The setter replaces only that first match and ignores names that are not
                // found.
                for (int i = 0; i < this.Count; ++i)
                {
                    OptionSection item = InnerList[i] as OptionSection;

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
                    OptionSection item = InnerList[i] as OptionSection;

                    if (item != null)
                    {
                        if (string.Equals(item.Name, name))
                        {
                            List[i] = value;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the sections in order and returns the first item with the name. Example: if
        /// sections 0 and 2 both hold "x", the item from section 0 is returned. The item indexer
        /// returns null on a miss, so the loop moves on to the next section.
        /// </summary>
        public OptionLabel FindItem(string name)
        {
            for (int i = 0; i < this.Count; ++i)
            {
                OptionLabel item = this[i].Items[name];
                if (item != null)
                {
                    return item;
                }
            }

            return null;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // The section is attached before the view is told, so OnSectionAdded handlers can
            // already reach the collection from it.
            OptionSection os = (OptionSection)value;
            if (os != null)
            {
                os.SetOwner(this);
                if (m_owner != null)
                    m_owner.OnSectionAdded(new UIOptionSectionEventArgs(os));
            }
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OptionSection os = (OptionSection)value;
            if (os != null)
            {
                // The view is notified while the section is still attached, and only then is the
                // section detached.
                if (m_owner != null)
                    m_owner.OnSectionRemoved(new UIOptionSectionEventArgs(os));
                os.SetOwner(null);
            }
            base.OnRemoveComplete(index, value);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // An indexer assignment replaces the section: the old one is detached and reported as
            // removed, the new one attached and reported as added.
            this.OnRemoveComplete(index, oldValue);
            this.OnInsertComplete(index, newValue);
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Runs before the list is emptied, so each section can still be read by index, reported as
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
            reader.ReadCollection(this, "Section");
        }

        public void WriteXml(UIWriter writer, string name)
        {
            writer.WriteCollection(this, name, "Section", false);
        }

        #endregion
    }
}
