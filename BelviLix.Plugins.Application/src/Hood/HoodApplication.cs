/*
 * Base class for plugin applications that insert a hood product into a host CAD platform.
 * CommandInsert asks the connection module to start an insert operation and passes the returned
 * hood to the shared service. It records a statistics entry only when the service returns an
 * element id. Subclasses supply the platform name and version, which pick the operation's platform
 * id and label the statistics.
 */
using System;
using System.Collections.Generic;
using BelviLix.Plugins.Models.Hood;
using BelviLix.Plugins.Statistics;

namespace BelviLix.Plugins.Application.Hood
{
    public abstract class HoodApplication : BasePluginApplication
    {
        protected static HoodService HoodService;

        protected HoodConnectionModule HoodConnModule;



        public abstract string GetPlatformName();

        public abstract string GetPlatformVersion();



        public HoodApplication(string pluginName, string loggingConfigurationFile) : base(pluginName, loggingConfigurationFile)
        {
        }



        public virtual void CommandInsert(Version pluginVersion, Dictionary<int, string> supplySystems, Dictionary<int, string> extractSystems)
        {
            var hood = this.HoodConnModule.StartInsertOperation(this.GetPlatformIdForOperation(), pluginVersion, this.CustomerData.ApplicationName, supplySystems, extractSystems);

            if (hood != null)
            {
                // When the service returns null, nothing is recorded in the statistics.
                var mainElementId = HoodService.InsertHood(hood);
                if (mainElementId != null)
                {
                    // Stats
                    this.AddStatistics(BelviLixPluginStatistics.Action.ProductInsert, hood.HoodModules[0].ProductCode, mainElementId, this.GetPlatformName(), this.GetPlatformVersion());
                }
            }
        }

        /// <summary>
        /// Maps the platform name to the id sent with the insert operation; for example, "Revit"
        /// gives "REVIT", and any unlisted name yields an empty string.
        /// </summary>
        private string GetPlatformIdForOperation()
        {
            var returnValue = string.Empty;
            switch (this.GetPlatformName())
            {
                case "AutoCAD":
                    returnValue = "MCACA";
                    break;
                case "Revit":
                    returnValue = "REVIT";
                    break;
                case "MCRevit":
                    returnValue = "MCREVIT";
                    break;
            }

            return returnValue;
        }
    }
}
