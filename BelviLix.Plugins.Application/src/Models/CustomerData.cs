/*
 * Per-customer settings shared by the plug-in classes. CreateCustomerData fills the names, records
 * the version of the calling assembly, and creates a data folder under the user's roaming
 * application data. The statistics file is written into that folder. The web addresses, session
 * Guid and command list are filled in afterwards by the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BelviLix.Plugins.Models
{
    public class CustomerData
    {
        /// <summary>
        /// Set only by CreateCustomerData; instances built otherwise keep it null.
        /// </summary>
        private Version pluginVersion;

        public string CustomerName { get; set; }

        public string ApplicationName { get; set; }

        public string RegistryFolder { get; set; }

        public Image Logo { get; set; }

        public List<CommandData> Commands { get; } = new List<CommandData>();

        public string XMLDownloadUrl { get; set; }

        public string WebApplicationUrl { get; set; }

        public Guid SessionGuid { get; set; }

        public string DataFolder { get; private set; }

        /// <summary>
        /// NoInlining keeps this method a real stack frame, so GetCallingAssembly reports the
        /// plug-in that called it and not that caller's own caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CustomerData CreateCustomerData(string customerName, string applicationName, string companyName, string dataFolderName)
        {
            var customerData = new CustomerData
            {
                CustomerName = customerName,
                ApplicationName = applicationName,
                pluginVersion = Assembly.GetCallingAssembly().GetName().Version,
                DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), companyName, dataFolderName)
            };
            // CreateDirectory does nothing when the folder already exists, so repeated calls are
            // harmless.
            Directory.CreateDirectory(customerData.DataFolder);
            return customerData;
        }

        public string GetApplicationNameVersion()
        {
            return this.ApplicationName + " " + this.pluginVersion;
        }
    }
}
