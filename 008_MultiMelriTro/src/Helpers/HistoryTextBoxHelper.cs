using System.Collections.Generic;
using MultiMelriTro.Properties;

namespace MultiMelriTro.Helpers
{
    /// <summary>
    /// The history of the URLs used to add inverters, newest first, kept in the settings.
    /// </summary>
    public static class HistoryTextBoxHelper
    {
        private const int MaxItems = 5;

        /// <summary>
        /// Gets the stored URLs, newest first.
        /// </summary>
        public static List<string> GetHistoryTextBoxItems()
        {
            return IpAddressHelper.UnpackIpAddressList(Settings.Default.UrlHistory);
        }

        /// <summary>
        /// Puts the URL first in the history (once), drops the oldest beyond the limit and saves.
        /// </summary>
        public static void AddUrlAddressToHistory(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            List<string> items = GetHistoryTextBoxItems();
            items.Remove(url.Trim());
            items.Insert(0, url.Trim());
            if (items.Count > MaxItems)
            {
                items.RemoveRange(MaxItems, items.Count - MaxItems);
            }

            Settings.Default.UrlHistory = IpAddressHelper.PackIpAddressList(items);
            Settings.Default.Save();
        }
    }
}
