// Stand-in for Telerik's RadTreeView: one selected item at a time, SelectionChanged raised
// whenever the selection changes. It draws nothing.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

	public class SelectionChangedEventArgs : EventArgs
	{
	}

	public class RadTreeView : ItemsControl
	{
		private RadTreeViewItem _selectedContainer;

		public event SelectionChangedEventHandler SelectionChanged;

		public object SelectedItem
		{
			get { return this._selectedContainer == null ? null : this._selectedContainer.DataContext; }
		}

		protected internal override FrameworkElement GetContainerForItemOverride()
		{
			return new RadTreeViewItem();
		}

		internal void Select(RadTreeViewItem container)
		{
			RadTreeViewItem previous = this._selectedContainer;
			this._selectedContainer = container;
			if (previous != null)
				previous.IsSelected = false;
			if (this.SelectionChanged != null)
				this.SelectionChanged(this, new SelectionChangedEventArgs());
		}
	}

	public class RadTreeViewItem : FrameworkElement
	{
		private bool _isSelected;

		// Setting it true makes this container's item the tree view's SelectedItem.
		public bool IsSelected
		{
			get { return this._isSelected; }
			set
			{
				if (this._isSelected == value)
					return;
				this._isSelected = value;
				if (value)
					((RadTreeView)this.Parent).Select(this);
			}
		}
	}
}
