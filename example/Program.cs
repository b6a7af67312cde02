// Does the plug-in's part: starts the application, then for each argument tree:item (both
// from 0) clicks that item in that tree and prints each tree's selected item.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TreeViewSelectedItemBinding;

App app = new App();
app.Start();
RadTreeView[] trees = ((StackPanel)((UserControl)app.RootVisual).Content).Children.OfType<RadTreeView>().ToArray();
foreach (string argument in args)
{
	string[] parts = argument.Split(':');
	Deployment.Current.Dispatcher.BeginInvoke(() =>
	{
		RadTreeView tree = trees[int.Parse(parts[0])];
		object item = tree.ItemsSource.Cast<object>().ElementAt(int.Parse(parts[1]));
		((RadTreeViewItem)tree.ItemContainerGenerator.ContainerFromItem(item)).IsSelected = true;
	});
	Deployment.Current.Dispatcher.Run();
	Console.WriteLine(string.Join(" | ", trees.Select(tree => tree.SelectedItem == null ? "(none)" : tree.SelectedItem.GetType().GetProperty(tree.DisplayMemberPath).GetValue(tree.SelectedItem))));
}
