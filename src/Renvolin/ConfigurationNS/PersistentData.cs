/*
 * Settings are loaded by passing the file's text to Config.DeserializeConfig and saved by
 * serialising Config.config to the same path. A missing file on read leaves Config unchanged. Both
 * methods hand any exception to ErrorReporting instead of throwing.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Renvolin.Utilities;

namespace Renvolin.ConfigurationNS
{
    /// <summary>
    /// Keeps the saveable settings (Config's public static properties, serialised through
    /// StaticPropertyContractResolver) in a JSON file in the app's data folder between runs.
    /// </summary>
    public static class PersistentData
    {
        internal static readonly string settingsFileName = "saveable_configurations.json";

        internal static string SettingsFilePath
        {
            // Built again on each access, so it follows any change to Config.appDataFolderPath.
            get { return Path.Combine(Config.appDataFolderPath, settingsFileName); }
        }

        public static void Read_saveable_configurations_from_file()
        {
            try
            {
                // With no file yet, as on a first run, the current values in Config stay.
                if (System.IO.File.Exists(SettingsFilePath))
                {
                    Config.DeserializeConfig(System.IO.File.ReadAllText(SettingsFilePath));
                }
            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }
        }

        public static void Save_saveable_configurations_to_file()
        {
            try
            {
                JsonSerializerSettings jsonSettings = new JsonSerializerSettings()
                {
                    ContractResolver = new StaticPropertyContractResolver()
                };
                // WriteAllText replaces the whole file, so saving overwrites any earlier contents.
                System.IO.File.WriteAllText(SettingsFilePath, JsonConvert.SerializeObject(Config.config, jsonSettings));
            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }
        }
    }
}
