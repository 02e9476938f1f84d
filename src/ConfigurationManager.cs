/*
 * Reads the trade XP percentage from a config file two folders above the mod's assembly, clamps
 * it, and falls back to 0.3 when the file, key or value is unusable. Each caller makes a fresh
 * instance and must call gatherConfigurationData before reading CARAVAN_PERCENTAGE.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CaravansTradeXP
{
    class ConfigurationManager
    {
        static string assemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Goes two folders up from the assembly's folder, so an assembly folder A\B\C\D gives A\B.
        /// </summary>
        static string rootPath = Directory.GetParent(Directory.GetParent(assemblyPath).ToString()).ToString();

        static string CONFIG_FILE_PATH = rootPath + "\\CTXP.config";
        static float DEFAULT_PERCENTAGE = 0.3f;
        List<KeyValuePair<string, string>> CONFIGURATION_DATA = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Stays 0 until gatherConfigurationData runs, and every return path of that method sets
        /// it.
        /// </summary>
        public float CARAVAN_PERCENTAGE = 0f;
        public bool gatherConfigurationData()
        {
            if (File.Exists(CONFIG_FILE_PATH))
            {
                var lines = File.ReadLines(CONFIG_FILE_PATH);
                bool found = false;
                foreach (string line in lines)
                {
                    // Skips comment lines starting with # and lines of zero or one character.
                    if (!line.StartsWith("#") && line.Length > 1)
                    {
                        var data = line.Split('=');
                        // Lines without exactly one '=' are ignored, so a=b=c is not read.
                        if (data.Length == 2)
                        {
                            // Any key=value line with another key stops reading at once and sets
                            // the default, even after a good value.
                            if (data[0] != "tradeSellPercentage")
                            {
                                Tools.userLog("ERROR > tradeSellPercentage is not found. Please check the configuration data. Default value used.");
                                CARAVAN_PERCENTAGE = DEFAULT_PERCENTAGE;
                                return false;
                            }
                            try
                            {
                                // Invariant culture parses 0.5 the same under any system locale,
                                // and text that is not a number throws into the catch below.
                                float val = float.Parse(data[1], CultureInfo.InvariantCulture);
                                // Clamps to 0..50, so 80 becomes 50 and -1 becomes 0; the value
                                // multiplies the sold total directly, so 0.3 on goods worth 100
                                // gives 30 XP.
                                if (val > 50) val = 50;
                                if (val < 0) val = 0;
                                CARAVAN_PERCENTAGE = val;
                                found = true;
                            }
                            catch (Exception e)
                            {
                                Tools.userLog("ERROR > Values in config file aren't correct. Please check the configuration data. Default value used.");
                                CARAVAN_PERCENTAGE = DEFAULT_PERCENTAGE;
                                return false;
                            }
                        }
                    }
                }
                // A file with no key=value line falls back to the default too.
                if (!found)
                {
                    Tools.userLog("ERROR > tradeSellPercentage is not found. Please check the configuration data. Default value used.");
                    CARAVAN_PERCENTAGE = DEFAULT_PERCENTAGE;
                    return false;
                }
                return true;
            }
            else
            {
                Tools.userLog("ERROR > Config file not found. Please repair the installation. Default value used.");
                CARAVAN_PERCENTAGE = DEFAULT_PERCENTAGE;
                return false;
            }
        }

    }
}
