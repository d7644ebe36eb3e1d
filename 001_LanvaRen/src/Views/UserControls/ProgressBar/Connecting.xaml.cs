/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content, adding no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanvaRen.Views.UserControls.ProgressBar
{
    /// <summary>
    /// Interaction logic for Connecting.xaml
    /// </summary>
    public partial class Connecting : UserControl
    {
        public Connecting()
        {
            this.InitializeComponent();
        }
    }
}
