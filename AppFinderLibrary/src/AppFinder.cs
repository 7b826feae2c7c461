using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AppFinderLibrary
{
    /// <summary>
    /// Takes one snapshot of the uninstall records when constructed, so programs installed or
    /// removed afterwards are not seen until a new instance is created.
    /// </summary>
    public class AppFinder
    {
        private readonly List<InstalledApp> _apps;

        /// <summary>
        /// Constructor for the AppFinder
        /// </summary>
        public AppFinder()
        {
            // Never null: a failure while reading the registry yields an empty list, so every
            // lookup then returns nothing.
            _apps = CollectInstalledApps();

        }

        /// <summary>
        /// Returns an enumerable of the targetApps 
        /// if they were found in the InstalledApps library
        /// </summary>
        /// <param name="targetAppNames"></param>
        /// <returns>Enumerable of InstalledApp</returns>
        public IEnumerable<InstalledApp> FindApps(IEnumerable<string> targetAppNames)
        {
            // Names with no match are skipped, so the result can be shorter than the input and its
            // positions need not line up with it.
            foreach(var targetAppName in targetAppNames)
            {
                var installedApp = FindApp(targetAppName);
                if (installedApp != null)
                    yield return installedApp;
            }
        }

        /// <summary>
        /// Finds the specified target app
        /// and returns the InstalledApp object
        /// </summary>
        /// <param name="targetAppName"></param>
        /// <param name="comparer">Custom comparer for string</param>
        /// <returns>InstalledApp</returns>
        public InstalledApp FindApp(string targetAppName,
            Func<string, bool> comparer = null)
        {
            // When a comparer is given, targetAppName is ignored and the first entry the comparer
            // accepts is returned.
            if (comparer is not null)
                return _apps.FirstOrDefault(x => comparer(x.DisplayName));

            // Matches the first entry whose name contains the text, ignoring case, so "note" can
            // match any name containing it. Returns null when nothing matches, and an empty name
            // matches the first entry.
            return _apps.FirstOrDefault(x => x.DisplayName.ToLower().Contains(targetAppName.ToLower()));
        }
        
        /// <summary>
        /// Gets all the installed apps for this machine
        /// </summary>
        /// <returns>List of InstalledApp</returns>
        private static List<InstalledApp> CollectInstalledApps()
        {
            try
            {
                var apps = new List<InstalledApp>();
                // Order sets precedence: 32-bit machine entries, then 32-bit user, 64-bit machine
                // and 64-bit user entries. FindApp returns the first match in this order.
                // Duplicates across locations are kept.
                var windowsApps1 = CollectInstalledApps(Registry.LocalMachine,
                    "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
                var windowsApps2 = CollectInstalledApps(Registry.CurrentUser,
                    "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
                var windowsApps3 = CollectInstalledApps(Registry.LocalMachine,
                    "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
                var windowsApps4 = CollectInstalledApps(Registry.CurrentUser,
                    "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall");

                foreach (var x in windowsApps1)
                    apps.Add(x);
                foreach (var x in windowsApps2)
                    apps.Add(x);
                foreach (var x in windowsApps3)
                    apps.Add(x);
                foreach (var x in windowsApps4)
                    apps.Add(x);

                return apps;
            }
            catch (Exception)
            {
                return new List<InstalledApp>();
            }
        }

        /// <summary>
        /// Returns a list of InstalledApp that holds
        /// the name and install location of each app in the specified directory
        /// </summary>
        /// <param name="basekey"></param>
        /// <param name="subkey"></param>
        /// <returns>All installed apps located inside the Registry location</returns>
        private static List<InstalledApp> CollectInstalledApps(RegistryKey basekey, string subkey)
        {
            // A missing uninstall key yields an empty list rather than an error.
            var toReturn = new List<InstalledApp>();
            using (var registryKey = basekey.OpenSubKey(subkey))
            {
                if (registryKey is null)
                    return new List<InstalledApp>();

                foreach (var activeKey in registryKey.GetSubKeyNames())
                {
                    using var key = registryKey.OpenSubKey(activeKey);
                    // Entries without a DisplayName are skipped, while a missing InstallLocation
                    // still yields an entry with a null Location.
                    var pair = GetPair(key, "DisplayName", "InstallLocation");
                    
                    if (!pair.HasValue)
                        continue;

                    toReturn.Add(new InstalledApp{
                        DisplayName = pair.Value.Key,
                        Location = pair.Value.Value
                    });
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Finds a key and a value within the <paramref name="subkey"/>
        /// and returns the values
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns>KeyValuePair<string, string> if found</returns>
        private static KeyValuePair<string, string>? GetPair(RegistryKey subkey,
            string key, string value)
        {
            var displayName = subkey.GetValue(key)?.ToString();
            var location = subkey.GetValue(value)?.ToString();
            // Location may be null here. Only a missing display name makes the whole entry absent.
            if (displayName is not null)
                return new KeyValuePair<string, string>(displayName, location);
            else
                return null;
        }


    }
}
