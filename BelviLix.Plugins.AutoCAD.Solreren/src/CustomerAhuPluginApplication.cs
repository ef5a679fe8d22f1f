/*
 * Sets up a customer-branded AutoCAD plugin for air handling units and defines its three commands.
 * The constructor fills the inherited CustomerData with names, a registry folder, a logo, three
 * ribbon commands and web addresses, then builds a web connector from the collected known AHU
 * types. Insert and update follow one path: a base-class drawing step produces a project, the
 * connector passes it to the dimensioning software, and the final step runs only if the answer is
 * not false and holds at least one unit. Every command catches its exceptions and shows them.
 */
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using BelviLix.Plugins.AutoCAD.Common;
using BelviLix.Plugins.AutoCAD.UI;
using BelviLix.Plugins.AutoCAD.AHU;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Application;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Application.ConnectionModule;
using Properties = BelviLix.Plugins.AutoCAD.Solreren.Properties;

namespace EvvaVel.ACADApplication
{
    public class CustomerAhuPluginApplication : AutoCADAhuPluginApplication, IExtensionApplication
    {
        private const string CustomerName = "Solreren";
        /// <summary>
        /// C# constants may refer to ones declared later, so this evaluates to "Solreren BelviLix
        /// plugin for AutoCAD".
        /// </summary>
        private const string ThisPluginName = CustomerName + PluginNamePostfix;
        private const string PluginNamePostfix = " BelviLix plugin for AutoCAD";
        /// <summary>
        /// Evaluates to "BelviLix.Plugins.AutoCAD.Solreren.dll.log4net" and is handed to the base
        /// constructor along with the plugin name.
        /// </summary>
        private const string PluginLoggingConfigurationFileName = "BelviLix.Plugins.AutoCAD." + CustomerName + ".dll.log4net";

        /// <summary>
        /// These names are used both by the CommandMethod attributes and by the CommandData
        /// entries, so the command line and the ribbon buttons invoke the same command.
        /// </summary>
        public const string ACADCommandInsertAHU = "ENMP_INSERT";
        public const string ACADCommandUpdateAHU = "ENMP_UPDATE";
        public const string ACADCommandViewData = "ENMP_VIEW";

        /// <summary>
        /// Created as the last step of the constructor, after the known types it needs are
        /// collected.
        /// </summary>
        private WebConnectorModule connectorModule = null;

        /// <summary>
        /// The empty list assigned here is replaced in the constructor by the list from
        /// AhuProject.GetKnownTypes.
        /// </summary>
        private List<Type> knownTypes = new List<Type>();

        #region "Constructors"

        public CustomerAhuPluginApplication() : base(ThisPluginName, PluginLoggingConfigurationFileName)
        {
            // Any failure during setup is shown with the plugin name instead of leaving the
            // constructor.
            try
            {
                CustomerData = CustomerData.CreateCustomerData(CustomerName, ThisPluginName, "EvvaVel", "EvvaVelData");
                CustomerData.RegistryFolder = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Solreren";
                CustomerData.Logo = Properties.Resources.logo;
                CustomerData.Commands.Add(new CommandData(ACADCommandInsertAHU, CustomerName, "Insert Solreren AHU", string.Empty, "Insert Solreren air handling unit from Solreren's dimensioning software", Properties.Resources._32x32Insert, Properties.Resources._16x16Insert, Properties.Resources.logo, true));
                CustomerData.Commands.Add(new CommandData(ACADCommandUpdateAHU, CustomerName, "Update Solreren AHU", string.Empty, "Update Solreren air handling unit from Solreren's dimensioning software", Properties.Resources._32x32update, Properties.Resources._16x16Update, Properties.Resources.logo, true));
                CustomerData.Commands.Add(new CommandData(ACADCommandViewData, CustomerName, "View Solreren AHU", string.Empty, "View Solreren air handling unit data", Properties.Resources._32x32view, Properties.Resources._16x16view, Properties.Resources.logo, true));
                // Called after all three commands are added, so the ribbon is built from the full
                // command list.
                UpdateRibbon();

                this.knownTypes = AhuProject.GetKnownTypes();
                this.knownTypes.AddRange(BelviLixAhu.GetKnownTypes());

                this.CustomerData.XMLDownloadUrl = "http://ahu-sizing.example/Tempfiles/BelviLixSessions/";
                this.CustomerData.WebApplicationUrl = "http://ahu-sizing.example/TabDialogs/ProjectInformation.aspx";
                // A new session Guid is made for each instance of the plugin.
                this.CustomerData.SessionGuid = Guid.NewGuid();

                this.connectorModule = new WebConnectorModule(ThisPluginName, this.knownTypes);
            }
            catch (System.Exception ex)
            {
                ShowException(ex, ThisPluginName);
            }
        }

        #endregion "Constructors"

        #region "AHU commands"

        /// <summary>
        /// The command routine for "Insert AHU" command. 
        /// For example invoked with AutoCAD command line command: ENMP_INSERT.
        /// </summary>
        [CommandMethod(ACADCommandInsertAHU, CommandFlags.Session)]
        public void CommandInsertAhu()
        {
            try
            {
                // first connect to 3D and insert, then connect to dimensioning software

                bool weDidInsert = false;
                // The drawing step runs before the dimensioning software opens, and it reports
                // through weDidInsert whether an insertion happened.
                AhuProject projectInsert = this.CommandInsertAhu(out weDidInsert, this.CustomerData);
                // The initial true is always overwritten by the out argument.
                bool? configured = true; // it is null when closed/cancelled with x
                AhuProject project = this.connectorModule.OpenDimensioningSoftware(
                    projectInsert,
                    this.CustomerData, 
                    ConnectionMode.Insert, 
                    out configured);

                // Continues when configured is true or null, but not when it is false, and only if
                // a project with at least one AHU came back. For example, configured null with two
                // AHUs still opens the install dialog.
                if (!(configured.HasValue && configured.Value == false) && project != null && project.Ahus != null && project.Ahus.Count > 0)
                {
                    // weDidInsert is passed on so the dialog receives the result of the drawing
                    // step.
                    this.ShowInstallDialog(weDidInsert, this.CustomerData, project, InstallViewMode.InstallAndMove);
                }
            }
            catch (System.Exception ex)
            {
                ShowException(ex, CustomerData.GetApplicationNameVersion());
            }
        }

        /// <summary>
        /// The command routine for "Update AHU" command.
        /// For example invoked with AutoCAD command line command: ENMP_UPDATE.
        /// </summary>
        [CommandMethod(ACADCommandUpdateAHU, CommandFlags.Session)]
        public void CommandUpdateAhu()
        {
            try
            {
                // Runs the private overload with its default null list.
                UpdateAhu();
            }
            catch (System.Exception ex)
            {
                ShowException(ex, CustomerData.GetApplicationNameVersion());
            }
        }

        /// <summary>
        /// The command routine for "View data" command.
        /// For example invoked with AutoCAD command line command: ENMP_VIEW.
        /// </summary>
        [CommandMethod(ACADCommandViewData)]
        public void CommandViewData()
        {
            // Unlike insert and update, this command's attribute has no CommandFlags.Session, so
            // AutoCAD runs it in document context.
            try
            {
                this.CommandViewAhu(this.CustomerData);
            }
            catch (System.Exception ex)
            {
                ShowException(ex, CustomerData.GetApplicationNameVersion());
            }
        }

        private void UpdateAhu(List<BaseBelviLixAhu> ahusToUpdate = null)
        {

            AhuProject project = this.CommandUpdateAhu(ahusToUpdate, this.CustomerData, false);
            if (project != null && project.Ahus.Count > 0)
            {
                bool? updateConnected = true;
                // The same connector is used as for insert, but with ConnectionMode.UpdateFrom3D
                // and the project read from the drawing.
                AhuProject updatedProject = this.connectorModule.OpenDimensioningSoftware(project, this.CustomerData, ConnectionMode.UpdateFrom3D, out updateConnected);

                // Same rule as insert: proceed unless updateConnected is false, and only when the
                // returned project has at least one AHU.
                if (!(updateConnected.HasValue && updateConnected.Value == false) && updatedProject != null && updatedProject.Ahus != null && updatedProject.Ahus.Count > 0)
                {
                    // Receives both the project sent to the software and the project it returned.
                    this.CommandUpdateAhuPost(project, updatedProject, this.CustomerData);
                }
            }
        }

        #endregion "AHU commands"
    }
}
