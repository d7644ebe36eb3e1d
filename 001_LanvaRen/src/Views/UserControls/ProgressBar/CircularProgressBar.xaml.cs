/*
 * Code-behind for a circular progress bar user control; the constructor only loads the
 * XAML-defined visual tree.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanvaRen.Views.UserControls.ProgressBar
{
    /// <summary>
    /// Interaction logic for CircularProgressBar.xaml
    /// </summary>
    public partial class CircularProgressBar : UserControl
    {
        public CircularProgressBar()
        {
            this.InitializeComponent();
        }
    }
}
