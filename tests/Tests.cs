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
	private static RadTreeView[] Start()
	{
		App app = new App();
		app.Start();
		return ((StackPanel)((MainPage)app.RootVisual).Content).Children.OfType<RadTreeView>().ToArray();
	}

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
}
