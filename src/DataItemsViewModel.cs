/*
 * Supplies the page's data: a collection of ten named DataItems and a toggle flag, each raising
 * change notifications when replaced or altered.
 */
using System.ComponentModel;

namespace TreeViewSelectedItemBinding
{
    /// <summary>
    /// Fixes the element type of the selection-aware collection to DataItem.
    /// </summary>
    public class DataItems : ObservableCollectionEx<DataItem>
    {
    }

    public class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The toggle starts switched on.
        /// </summary>
        private bool _propertyOn = true;
        private DataItems _items = new DataItems();
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        public bool PropertyOn
        {
            get { return _propertyOn; }
            set
            {
                if (_propertyOn == value)
                    return;
                _propertyOn = value;
                OnPropertyChanged("PropertyOn");
            }
        }
        public DataItems Items
        {
            get { return _items; }
            set
            {
                // Compared by reference, so only a different collection instance raises "Items".
                if (_items == value)
                    return;
                _items = value;
                OnPropertyChanged("Items");
            }
        }
       #endregion
        public MainViewModel()
        {
            // Gives the items the names "Item # 0" through "Item # 9".
            for (int index = 0; index < 10; index++)
            {
                DataItem item = new DataItem();
                item.TestName = "Item # " + index;
                _items.Add(item);
            }
        }
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
