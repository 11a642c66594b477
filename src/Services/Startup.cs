using BtcJL.Utility;
using Localization;

namespace Services
{
    /// <summary>
    /// Start-up work shared by the windows: the string data and the local database.
    /// </summary>
    internal static class Startup
    {
        /// <summary>
        /// Makes sure the string data is loaded; cheap after the first call, safe from any thread.
        /// </summary>
        public static void EnsureStringsLoaded()
        {
            StringLookup.Load();
        }

        /// <summary>
        /// Runs once before the first window: strings, then the local database.
        /// </summary>
        public static void Initialize()
        {
            EnsureStringsLoaded();
            SqliteDao.EnsureDatabase();
        }
    }
}
