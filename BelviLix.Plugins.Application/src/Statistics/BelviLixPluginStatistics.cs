/*
 * Appends one semicolon-separated line per call to statistics.csv in the data folder. The fields
 * are the UTC time in the sortable "u" pattern, plugin name, action name, product code, element
 * id, platform name and platform version. AppendAllText creates the file when it is missing.
 */
using System;
using System.IO;

namespace BelviLix.Plugins.Statistics
{
    public class BelviLixPluginStatistics
    {
        public enum Action
        {
            ProductInsert
        }

        public static void Add(string dataFolder, string pluginName, Action action, string productCode, string elementId, string platformName, string platformVersion)
        {
            var line = string.Join(";", DateTime.UtcNow.ToString("u"), pluginName, action, productCode, elementId, platformName, platformVersion);
            File.AppendAllText(Path.Combine(dataFolder, "statistics.csv"), line + Environment.NewLine);
        }
    }
}
