/*
 * Builds the page's content from its markup on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace TreeViewSelectedItemBinding
{
    public partial class MainPage
    {
        public MainPage()
        {
            this.InitializeComponent();
        }
    }
}
