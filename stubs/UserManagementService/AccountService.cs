// Stand-in for the product's account (sign-in) service, which is not part of this repository.
// It checks a password against the signed-in account, whose password it takes from the
// LANVAREN_ACCOUNT_PASSWORD environment variable; with no such setting it refuses every password.
using System;

namespace IDComponent.ServerCall.UserManagementService
{
    /// <summary>
    /// Checks passwords against the signed-in account.
    /// </summary>
    public class AccountService
    {
        /// <summary>
        /// The environment variable that holds the signed-in account's password.
        /// </summary>
        public const string PasswordSetting = "LANVAREN_ACCOUNT_PASSWORD";

        /// <summary>
        /// True when password is the signed-in account's password; false when it is not, or when
        /// no account password is configured.
        /// </summary>
        public bool VerifyPassword(string password)
        {
            string accountPassword = Environment.GetEnvironmentVariable(PasswordSetting);
            return !string.IsNullOrEmpty(accountPassword) && accountPassword == password;
        }
    }
}
