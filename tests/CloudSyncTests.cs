/*
 * Tests for the cloud sync password check. Each test sets PasswordText, runs VerifyCommand and
 * reads Message, SyncStatus and the argument of the close event.
 */
using IDComponent.ServerCall.UserManagementService;
using LanvaRen.ViewModels.Cloud_Drive;
using System;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The cloud drive sync verify view model: an empty, a wrong and the right password.
    /// </summary>
    public class CloudSyncTests : IDisposable
    {
        private readonly CloudSyncLoginViewModel vm = new CloudSyncLoginViewModel();
        /// <summary>
        /// Stays null unless CloudSyncLoginWindowCloseReceived is raised, so null shows the window
        /// was not asked to close.
        /// </summary>
        private bool? closedWith;

        public CloudSyncTests()
        {
            vm.CloudSyncLoginWindowCloseReceived += status => closedWith = status;
            // xUnit builds a new instance for each test, so the password is set before every test.
            // Dispose clears it because environment variables are shared by the whole process, and
            // AccountService refuses every password when none is set.
            Environment.SetEnvironmentVariable(AccountService.PasswordSetting, "s3cret");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(AccountService.PasswordSetting, null);
        }

        [Fact]
        public void EmptyPasswordSaysSoAndStaysOpen()
        {
            vm.PasswordText = "";
            vm.VerifyCommand.Execute(null);

            Assert.False(string.IsNullOrEmpty(vm.Message));
            Assert.Null(closedWith);
            Assert.False(vm.SyncStatus);
        }

        [Fact]
        public void WrongPasswordSaysSoAndStaysOpen()
        {
            vm.PasswordText = "guess";
            vm.VerifyCommand.Execute(null);

            Assert.False(string.IsNullOrEmpty(vm.Message));
            Assert.Null(closedWith);
            Assert.False(vm.SyncStatus);
        }

        [Fact]
        public void RightPasswordSetsSyncStatusAndClosesWithTrue()
        {
            vm.PasswordText = "s3cret";
            vm.VerifyCommand.Execute(null);

            Assert.True(vm.SyncStatus);
            Assert.True(closedWith);
        }
    }
}
