// Written by hand in place of what Silverlight's build generates from MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace TreeViewSelectedItemBinding
{
	public partial class MainPage : UserControl
	{
		internal StackPanel LayoutRoot;

		public void InitializeComponent()
		{
			Application.LoadComponent(this, new Uri("/TreeViewSelectedItemBinding;component/MainPage.xaml", UriKind.Relative));
			this.LayoutRoot = (StackPanel)this.FindName("LayoutRoot");
		}
	}
}
