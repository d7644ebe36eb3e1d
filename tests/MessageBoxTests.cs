/*
 * Runs each message box command by name on a view model of the given popup type. It checks the
 * DialogResult the command records and that the window is asked to close once.
 */
using LanvaRen.ViewModels.Commands;
using LanvaRen.ViewModels.MessageBoxServices;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class MessageBoxTests
    {
        // CloseShutdownPopUp is run with "false" only: "true" would shut the machine down.
        [Theory]
        [InlineData(PopupType.PopUpWithOkButton, "ClosePopUp", "true", DialogResult.OK)]
        [InlineData(PopupType.YesNo, "ClosePopUp", "true", DialogResult.Yes)]
        [InlineData(PopupType.YesNo, "ClosePopUp", "false", DialogResult.No)]
        [InlineData(PopupType.YesNoCancel, "ClosePopUp", "false", DialogResult.Cancel)]
        [InlineData(PopupType.YesNoCancel, "CancelCommand", "false", DialogResult.No)]
        [InlineData(PopupType.RestoreSum, "Locate", "true", DialogResult.Retry)]
        [InlineData(PopupType.RestoreSum, "ViewLog", "true", DialogResult.Ignore)]
        [InlineData(PopupType.Shutdown, "CloseShutdownPopUp", "false", DialogResult.Cancel)]
        [InlineData(PopupType.UpgradeContinue, "CloseUpgradeContinuePopUp", "true", DialogResult.OK)]
        public void CommandRecordsItsAnswerAndClosesTheWindow(PopupType popupType, string command, string parameter, DialogResult expected)
        {
            MessageBoxViewModelBase vm = new MessageBoxViewModelBase("message", popupType);
            int closed = 0;
            // The command is fetched through reflection as the RelayCommand property named by the
            // test data. A misspelled name makes GetProperty return null, and the call then
            // throws.
            vm.CloseWindowEvent += () => closed++;

            ((RelayCommand)typeof(MessageBoxViewModelBase).GetProperty(command).GetValue(vm)).Execute(parameter);

            // The result depends on the command as well as the parameter: for YesNoCancel, false
            // gives Cancel through ClosePopUp but No through CancelCommand.
            Assert.Equal(expected, vm.Result);
            Assert.Equal(1, closed);
        }
    }
}
