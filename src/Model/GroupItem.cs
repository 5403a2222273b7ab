/*
 * Groups a collection of items under a name, keeps ItemsCount in step with that collection and
 * tracks an expanded flag. The constructor stores the collection, subscribes to its change events
 * and seeds the count. After that, every change to the collection recounts from the collection
 * itself.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    #region GroupItem
    public class GroupItem<TName, TItem> : BaseNotifyPropertyChanged
    {
        private int count;

        private ObservableCollection<TItem> children;

        private bool isExpanded;

        /// <summary>
        /// A null children throws NullReferenceException when the setter subscribes to its events.
        /// </summary>
        public GroupItem(TName name, ObservableCollection<TItem> children)
        {
            Name = name;
            Children = children;
            ItemsCount = children.Count;
        }

        public TName Name { get; }

        public int ItemsCount
        {
            get { return count; }
            private set
            {
                count = value;
                OnPropertyChanged(nameof(ItemsCount));
            }
        }

        public ObservableCollection<TItem> Children
        {
            get { return children; }
            private set
            {
                children = value;
                OnPropertyChanged(nameof(Children));
                // Through this handler the collection keeps a reference to this group, and changes
                // to it update ItemsCount.
                children.CollectionChanged += CollectionChanged;
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reads Count from the sender rather than from a cached value. For example, after two
            // adds to a 3-item collection, ItemsCount becomes 5.
            ItemsCount = ((ICollection)sender).Count;
        }
    }
    #endregion
}
