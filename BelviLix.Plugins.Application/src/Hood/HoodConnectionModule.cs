/*
 * Starts a hood configuration in the web application under a fresh session Guid. The page address
 * carries the platform, plugin version, application name, and the supply and extract systems
 * joined into single query values. A request holding one empty HoodModule goes through
 * WebConnectorModule.Exchange without known types. The hood that comes back is returned, or null
 * on failure or time-out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins.Application.ConnectionModule;
using BelviLix.Plugins.Models.Hood;

namespace BelviLix.Plugins.Application.Hood
{
    public class HoodConnectionModule
    {
        private readonly string webApplicationUrl;

        private readonly string xmlDownloadUrl;

        public HoodConnectionModule(string webApplicationUrl, string xmlDownloadUrl)
        {
            this.webApplicationUrl = webApplicationUrl;
            this.xmlDownloadUrl = xmlDownloadUrl;
        }

        public BelviLixHood StartInsertOperation(string platformId, Version pluginVersion, string applicationName, Dictionary<int, string> supplySystems, Dictionary<int, string> extractSystems)
        {
            var sessionGuid = Guid.NewGuid();
            var page = this.webApplicationUrl + "?session=" + sessionGuid + "&platform=" + platformId + "&version=" + pluginVersion + "&application=" + Uri.EscapeDataString(applicationName)
                + "&supply=" + JoinSystems(supplySystems) + "&extract=" + JoinSystems(extractSystems);
            var request = new BelviLixHood { HoodModules = new List<HoodModule> { new HoodModule() } };
            bool? configured;
            // The configured flag is dropped, so callers can tell success only by a non-null
            // result.
            return WebConnectorModule.Exchange(request, page, this.xmlDownloadUrl, sessionGuid, null, out configured);
        }

        /// <summary>
        /// For {1: "S1", 2: "S2"} this gives "1:S1;2:S2", escaped to "1%3AS1%3B2%3AS2". An empty
        /// dictionary gives an empty value, and pairs keep the dictionary's enumeration order.
        /// </summary>
        private static string JoinSystems(Dictionary<int, string> systems)
        {
            return Uri.EscapeDataString(string.Join(";", systems.Select(s => s.Key + ":" + s.Value)));
        }
    }
}
