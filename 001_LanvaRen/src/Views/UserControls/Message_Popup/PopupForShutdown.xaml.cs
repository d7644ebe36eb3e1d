/*
 * Counts down from 20 seconds and shuts the system down at zero, unless a key choice closes the
 * popup first. A DispatcherTimer that ticks each second is attached on Loaded and detached on
 * Unloaded. Each tick lowers timerLimit and writes it into secTb as two digits. Alt+S or Return
 * runs CloseShutdownPopUp with "true", and Alt+C or Escape runs it with "false".
 */
using LanvaRen.ViewModels.MessageBoxServices;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using GarviNix.Utility;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    /// <summary>
    /// Interaction logic for PopupForShutdown.xaml
    /// </summary>
    public partial class PopupForShutdown : UserControl
    {
        /// <summary>
        /// Seconds remaining. It is not reset on Unloaded, so a later Loaded resumes from the
        /// remaining count and first shows it without padding, such as "7".
        /// </summary>
        int timerLimit = 20;
        string seconds = string.Empty;
        DispatcherTimer timer;
        public PopupForShutdown()
        {
            this.InitializeComponent();
            // The interval is 1000 ms. DispatcherTimer raises Tick on the UI thread, so secTb can
            // be updated directly.
            timer = new DispatcherTimer()
            {
                Interval = new TimeSpan(0, 0, 0, 0, 1000)
            };
            this.Loaded += (s, e) =>
            {
                secTb.Text = timerLimit.ToString();
                // Subscribing here and unsubscribing in Unloaded keeps one handler per load, so
                // repeated load cycles do not count down several seconds per tick.
                timer.Tick += timer_Tick;
                timer.Start();
                Keyboard.Focus(this);
            };

            this.Unloaded += (s, e) =>
            {
                secTb.Text = string.Empty;
                timer.Tick -= timer_Tick;
                timer.Stop();
            };
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // This is a pre-decrement, so the first tick turns 20 into 19 and the twentieth
                // tick reaches 0, which starts the shutdown.
                if (--timerLimit == 0)
                {
                    secTb.Text = "00";
                    timer.Stop();
                    Util util = new Util(Util.GetLocalPath(), System.Windows.Forms.Application.StartupPath);
                    util.ShutdownSystem();
                }
                else
                {
                    seconds = timerLimit.ToString();
                    // Pads single digits to two characters, so 7 becomes "07".
                    secTb.Text = (seconds.Length == 2) ? seconds : "0" + seconds;
                }
            }
            catch (Exception)
            {

            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (this.DataContext is MessageBoxViewModelBase)
                {
                    // Key.System is what WPF reports for keys pressed with Alt held, and SystemKey
                    // names the key itself, so this stands for Alt+S.
                    if ((e.Key == Key.System && e.SystemKey == Key.S) || e.Key == Key.Return)
                    {
                        (this.DataContext as MessageBoxViewModelBase).CloseShutdownPopUp.Execute("true");
                        Keyboard.ClearFocus();
                    }
                    else if ((e.Key == Key.System && e.SystemKey == Key.C) || e.Key == Key.Escape)
                    {
                        (this.DataContext as MessageBoxViewModelBase).CloseShutdownPopUp.Execute("false");
                        Keyboard.ClearFocus();
                    }
                    e.Handled = true;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
