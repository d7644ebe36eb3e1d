using IDComponent.AppResource;

namespace LanvaRen.ViewModels.Utility
{
    /// <summary>
    /// The user-facing messages, read from the message table shipped with LanvaRen.
    /// </summary>
    public static class LocalizationUtility
    {
        private static readonly ResourceDictionary messages = new ResourceDictionary("Messages.txt");

        /// <summary>
        /// Returns the message for key, or an empty string for an unknown key.
        /// </summary>
        public static string GetLocalizedMessage(string key)
        {
            return messages.GetResource(key);
        }
    }
}
