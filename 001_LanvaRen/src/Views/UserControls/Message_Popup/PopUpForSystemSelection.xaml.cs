/*
 * WPF user control code-behind holding no logic beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    public partial class PopUpForSystemSelection : UserControl
    {
        public PopUpForSystemSelection()
        {
            InitializeComponent();
        }
    }
}
