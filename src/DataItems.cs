/*
 * Keeps the selection of Telerik RadTreeView controls in step with a selected-object slot held on
 * the collection they are bound to. An attached bool property registers tree views for
 * SelectionChanged. When a registered view's selection changes, the handler writes the chosen item
 * into the collection's SelectedObject and then reselects that object in each registered view
 * bound to the same collection instance. A static flag blocks the nested SelectionChanged events
 * that this reselection raises. DataItem is a plain notifying item with a single name property.
 */
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace TreeViewSelectedItemBinding
{
    public class DataItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds "Hello" until TestName is first assigned.
        /// </summary>
        private string _name = "Hello";
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        public string TestName
        {
            get { return _name; }
            set
            {
                // Assigning the current value returns early, so no change notification is raised.
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged("TestName");
            }
        }
     
       #endregion
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// All of its state is static, so every tree view in the application shares one registration
    /// list and one guard flag.
    /// </summary>
    public class SelectorExtension
    {
        /// <summary>
        /// Tree views that were switched on while they had no ItemsSource; only these take part in
        /// cross-view reselection.
        /// </summary>
        private static List<Telerik.Windows.Controls.RadTreeView> _selectors = new List<Telerik.Windows.Controls.RadTreeView>();
        /// <summary>
        /// True while the handler is running, so a SelectionChanged raised by its own reselection
        /// returns at once.
        /// </summary>
        private static bool _lock = false;
        /// <summary>
        /// Attached bool that defaults to false; the change callback ignores any object that is not
        /// a RadTreeView.
        /// </summary>
        public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty =
            DependencyProperty.RegisterAttached(
                "IsSynchronizedWithCurrentItem",
                typeof(bool),
                typeof(SelectorExtension),
                new PropertyMetadata(false,
                    (s, e) =>
                    {
                        Telerik.Windows.Controls.RadTreeView selector = s as Telerik.Windows.Controls.RadTreeView;

                        if (selector == null)
                            return;

                        if (selector.ItemsSource != null)
                        {
                            if ((bool)e.NewValue)
                            {
                                // When ItemsSource is already set, the tree view only gets the
                                // container of the collection's selected object selected once and
                                // is neither subscribed to SelectionChanged nor added to the shared list.
                                SelectItem(selector, (selector.ItemsSource as IObservableCollectionEx)?.SelectedObject);
                            }
                        }
                        else
                        {
                            // Only tree views with no ItemsSource yet are subscribed and tracked;
                            // turning the option off removes the view from the list and detaches its
                            // handler.
                            if ((bool)e.NewValue)
                            {
                                // A new delegate to the same static method compares equal to this
                                // one, which is why the removal below detaches it.
                                selector.SelectionChanged += new Telerik.Windows.Controls.SelectionChangedEventHandler(control_SelectionChanged);
                                _selectors.Add(selector);
                            }
                            else
                            {
                                // Switching off a view that was never registered does nothing.
                                if (_selectors.Contains(selector))
                                {
                                    _selectors.Remove(selector);
                                    selector.SelectionChanged -= new Telerik.Windows.Controls.SelectionChangedEventHandler(control_SelectionChanged);
                                }
                            }
                        }
                    }));

        public static Boolean GetIsSynchronizedWithCurrentItem(DependencyObject obj)
        {
            return (Boolean)obj.GetValue(IsSynchronizedWithCurrentItemProperty);
        }

        public static void SetIsSynchronizedWithCurrentItem(DependencyObject obj, Boolean value)
        {
            obj.SetValue(IsSynchronizedWithCurrentItemProperty, value);
        }

        /// <summary>
        /// Looks the item up only in this view's own container generator; when no container is
        /// returned, the selection is left as it is.
        /// </summary>
        private static void SelectItem(Telerik.Windows.Controls.RadTreeView control, object item)
        {

            var container = control.ItemContainerGenerator.ContainerFromItem(item);
            if (container != null)
            {
                (container as Telerik.Windows.Controls.RadTreeViewItem).IsSelected = true;
            }
        }
        /// <summary>
        /// Copies the sender's selection into its bound collection, then pushes that selection back
        /// out to the views that share the collection.
        /// </summary>
        private static void control_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (_lock)
                return;

            _lock = true;
            Telerik.Windows.Controls.RadTreeView control = sender as Telerik.Windows.Controls.RadTreeView;
            // When the ItemsSource does not implement the interface, nothing changes apart from
            // the guard being set and reset.
            IObservableCollectionEx listCollection = control.ItemsSource as IObservableCollectionEx;
            if (listCollection != null)
            {
                // The collection's setter casts the item to its element type.
                listCollection.SelectedObject = control.SelectedItem;

                // find all treeViews, slected in the same source
                if (_selectors.Count > 0)
                {
                    foreach (Telerik.Windows.Controls.RadTreeView tv in _selectors)
                    {
                        // Reference comparison, so views bound to another collection are skipped
                        // even when it holds the same items; the sender is included only if it is
                        // registered.
                        if (tv.ItemsSource == listCollection)
                        {                       
                            SelectItem(tv, listCollection.SelectedObject);
                        }
                    }
                }
                else 
                {
                    // With no registered views, only the sender is reselected.
                    SelectItem(control, listCollection.SelectedObject);
                }
            }
            _lock = false;
        }
    }

    /// <summary>
    /// Untyped access to a collection's selection, so the handler can work without knowing the
    /// element type.
    /// </summary>
    internal interface IObservableCollectionEx
    {
        object SelectedObject { get; set; }
    }

    public class ObservableCollectionEx<T> : ObservableCollection<T>, IObservableCollectionEx
    {
        protected void OnPropertyChanged(string propertyName)
        {
           base.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #region Properties
        /// <summary>
        /// Shares its field with SelectedItem and raises the "SelectedItem" notification; a value
        /// that is not of type T fails the cast.
        /// </summary>
        public object SelectedObject
        {
            get { return _selectedItem; }
            set
            {
                // While the current value is null the check is skipped: setting A stores A and
                // notifies, and setting A again returns early.
                if ((_selectedItem != null) && (_selectedItem.Equals(value)))
                    return;
                _selectedItem = (T)value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public T SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if ((_selectedItem != null) && (_selectedItem.Equals(value)))
                    return;
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        #endregion
        #region Fields
        private T  _selectedItem = default(T);
        #endregion
    }
}
