/*
 * Keeps the list of file objects behind a list view and renumbers every item's Index from 1 after
 * each insert, removal, replacement, clear or reported change. All the CollectionBase completion
 * hooks lead into OnListChanged, which renumbers the items and then raises the handler if one is
 * set. ReloadFileListView then rebuilds the view rows from the objects in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections;

namespace XPS_to_PDF
{
    public class XPSFileObjectList : System.Collections.CollectionBase
    {
        private ListChangedEventHandler onListChanged;
        private ListView m_FileListTable;
        /// <summary>
        /// One Reset argument object with index -1 is shared by every clear, because it carries no
        /// per-call data.
        /// </summary>
        private ListChangedEventArgs resetEvent =
          new ListChangedEventArgs(ListChangedType.Reset, -1);

        public XPSFileObjectList(ListView fileListTable)
        {
            m_FileListTable = fileListTable;
        }

        public void ReloadFileListView()
        {
            // The view is emptied first, then one row per object is added in list order; the
            // view's columns show the object's Index, path and page count.
            m_FileListTable.Items.Clear();
            foreach (XPSFileObject fileObj in this)
            {
                m_FileListTable.Items.Add(fileObj);
            }
        }

        public XPSFileObject this[int index]
        {
            get
            {
                return (XPSFileObject)List[index]; 
            }
            set
            {
                List[index] = value; 
            }
        }

        public int Add(XPSFileObject value)
        {
            return (List.Add(value));
        }

        public XPSFileObject AddNew()
        {
            return this[Add(new XPSFileObject(null, 0))];
        }

        public void Remove(XPSFileObject value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Indexes are reassigned by position on every change, so they stay 1-based with no gaps:
        /// removing the second of three objects leaves indexes 1 and 2. Renumbering runs before the
        /// handler, so listeners always see current indexes.
        /// </summary>
        protected virtual void OnListChanged(ListChangedEventArgs ev)
        {
            // reset index

            int j = 1;

            foreach (XPSFileObject fileObj in this.List)
            {
                fileObj.Index = j++;
            }

            if (onListChanged != null)
            {
                onListChanged(this, ev);
            }
        }


        protected override void OnClear()
        {
            
        }

        protected override void OnClearComplete()
        {
                                  
            OnListChanged(resetEvent);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            if (oldValue != newValue)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }
        }

        internal void FileObjectChanged(XPSFileObject fileObject)
        {
            // IndexOf matches by the object's equality, so an object not in the list is reported
            // with index -1.
            int index = List.IndexOf(fileObject);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }
    }
}
