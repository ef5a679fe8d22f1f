/*
 * Base class for host plug-ins. The constructor points log4net at a configuration file that sits
 * beside the plug-in assembly. AddStatistics then appends a usage record through
 * BelviLixPluginStatistics into the data folder of CustomerData, which a subclass must set before
 * calling it.
 */
using System.IO;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Statistics;
using log4net;
using log4net.Config;

namespace BelviLix.Plugins.Application
{
    public abstract class BasePluginApplication
    {
        private readonly string pluginName;

        protected BasePluginApplication(string pluginName, string loggingConfigurationFile)
        {
            this.pluginName = pluginName;
            // GetType gives the concrete subclass, so the logging file is looked up next to the
            // derived plug-in's assembly, not this library's.
            var assembly = this.GetType().Assembly;
            XmlConfigurator.Configure(LogManager.GetRepository(assembly), new FileInfo(Path.Combine(Path.GetDirectoryName(assembly.Location), loggingConfigurationFile)));
        }

        public CustomerData CustomerData { get; protected set; }

        protected void AddStatistics(BelviLixPluginStatistics.Action action, string productCode, string elementId, string platformName, string platformVersion)
        {
            BelviLixPluginStatistics.Add(this.CustomerData.DataFolder, this.pluginName, action, productCode, elementId, platformName, platformVersion);
        }
    }
}
