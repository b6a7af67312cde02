/*
 * Starts the application through the stub plug-in and checks its main page's two RadTreeViews,
 * which show one shared DataItems collection. Selecting an item in either tree selects it in the
 * other and sets the collection's SelectedItem. A view only follows and drives that selection when
 * it has synchronization turned on and the same collection as the page's trees. An unhandled
 * exception reaches the page as a single line of script on standard error. SelectedObject and
 * SelectedItem read one value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TreeViewSelectedItemBinding;
using Xunit;

// Application.Current, the dispatcher and SelectorExtension's list are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
	/// <summary>
	/// Start returns only once the dispatcher queue is empty, so anything queued during startup has
	/// already run on these trees.
	/// </summary>
	private static RadTreeView[] Start()
	{
		App app = new App();
		app.Start();
		return ((StackPanel)((MainPage)app.RootVisual).Content).Children.OfType<RadTreeView>().ToArray();
	}

	/// <summary>
	/// This clicks the item as the page would: ContainerFromItem makes the RadTreeViewItem on first
	/// request, and setting IsSelected makes its tree select it and raise SelectionChanged.
	/// </summary>
	private static void Select(RadTreeView tree, object item)
	{
		((RadTreeViewItem)tree.ItemContainerGenerator.ContainerFromItem(item)).IsSelected = true;
	}

	[Fact]
	public void StartShowsTheTenItemsInBothTreeViews()
	{
		RadTreeView[] trees = Start();
		Assert.Equal(2, trees.Length);
		foreach (RadTreeView tree in trees)
		{
			Assert.Same(((MainViewModel)tree.DataContext).Items, tree.ItemsSource);
			Assert.Equal(Enumerable.Range(0, 10).Select(i => "Item # " + i), tree.ItemsSource.Cast<DataItem>().Select(item => item.TestName));
		}
	}

	[Fact]
	public void SelectingInOneTreeViewSelectsInTheOther()
	{
		RadTreeView[] trees = Start();
		DataItems items = (DataItems)trees[0].ItemsSource;
		Select(trees[0], items[3]);
		Assert.Same(items[3], items.SelectedItem);
		Assert.Same(items[3], trees[1].SelectedItem);
		Select(trees[1], items[7]);
		Assert.Same(items[7], items.SelectedItem);
		Assert.Same(items[7], trees[0].SelectedItem);
	}

	[Fact]
	public void AnUnhandledExceptionIsReportedToThePageAsOneScript()
	{
		Start();
		TextWriter error = Console.Error;
		StringWriter page = new StringWriter();
		Console.SetError(page);
		try
		{
			// The message holds double quotes, a backslash and a CR LF. The script expected below
			// has the quotes turned into single quotes, the backslash doubled and CR LF written as
			// \n, so it stays on one line.
			Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("a \"b\" c\\d\r\ne"); });
			Deployment.Current.Dispatcher.Run();
		}
		finally
		{
			Console.SetError(error);
		}
		string script = Assert.Single(page.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
		Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application a 'b' c\\\\d\\ne", script);
		Assert.EndsWith("\");", script);
	}

	[Fact]
	public void ViewsTurnedOnLateOrTurnedOffNeitherFollowNorDrive()
	{
		RadTreeView[] trees = Start();
		DataItems items = (DataItems)trees[0].ItemsSource;
		Select(trees[0], items[2]);
		// This view has its ItemsSource before synchronization is turned on. It takes the current
		// selection, item 2, at once, but it does not follow the later change to item 4, and its
		// own selection of item 5 does not reach the collection.
		RadTreeView late = new RadTreeView { ItemsSource = items };
		SelectorExtension.SetIsSynchronizedWithCurrentItem(late, true);
		RadTreeView off = new RadTreeView();
		SelectorExtension.SetIsSynchronizedWithCurrentItem(off, true);
		// Turned on and then off before ItemsSource is set, this view stays unselected and its
		// selection of item 6 changes nothing.
		SelectorExtension.SetIsSynchronizedWithCurrentItem(off, false);
		off.ItemsSource = items;
		Assert.Same(items[2], late.SelectedItem);
		Select(trees[0], items[4]);
		Assert.Same(items[2], late.SelectedItem);
		Assert.Null(off.SelectedItem);
		Select(late, items[5]);
		Select(off, items[6]);
		Assert.Same(items[4], items.SelectedItem);
		Assert.Same(items[4], trees[1].SelectedItem);
	}

	[Fact]
	public void ViewsOfAnotherCollectionKeepTheirOwnSelection()
	{
		RadTreeView[] trees = Start();
		DataItems items = (DataItems)trees[0].ItemsSource;
		// A second DataItems holding the same DataItem objects keeps a selection apart from the
		// main collection's, in both directions.
		DataItems other = new DataItems();
		foreach (DataItem item in items)
			other.Add(item);
		RadTreeView view = new RadTreeView();
		SelectorExtension.SetIsSynchronizedWithCurrentItem(view, true);
		view.ItemsSource = other;
		Select(trees[0], items[1]);
		Assert.Null(view.SelectedItem);
		Select(view, items[8]);
		Assert.Same(items[1], trees[1].SelectedItem);
	}

	[Fact]
	public void SelectedObjectAndSelectedItemShareOneValueAndRaiseOncePerChange()
	{
		DataItems items = new MainViewModel().Items;
		List<string> raised = new List<string>();
		((INotifyPropertyChanged)items).PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
		// Each repeated assignment is expected to raise nothing. Both setters raise under the name
		// SelectedItem, so the two real changes give two entries.
		items.SelectedObject = items[0];
		items.SelectedObject = items[0];
		Assert.Same(items[0], items.SelectedItem);
		items.SelectedItem = items[1];
		items.SelectedItem = items[1];
		Assert.Same(items[1], items.SelectedObject);
		Assert.Equal(new[] { "SelectedItem", "SelectedItem" }, raised);
		Assert.Throws<InvalidCastException>(() => items.SelectedObject = "not a DataItem");
	}
}
