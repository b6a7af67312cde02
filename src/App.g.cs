// Written by hand in place of what Silverlight's build generates from App.xaml.
using System;
using System.Windows;

namespace TreeViewSelectedItemBinding
{
	public partial class App : Application
	{
		public void InitializeComponent()
		{
			Application.LoadComponent(this, new Uri("/TreeViewSelectedItemBinding;component/App.xaml", UriKind.Relative));
		}
	}
}
