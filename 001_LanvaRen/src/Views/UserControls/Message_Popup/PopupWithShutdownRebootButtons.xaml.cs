/*
 * Same pattern: a WPF user control whose constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    public partial class PopupWithShutdownRebootButtons : UserControl
    {
        public PopupWithShutdownRebootButtons()
        {
            InitializeComponent();
        }
    }
}
