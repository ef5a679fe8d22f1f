/*
 * Sets up a hood plugin with a console-reporting insertion service, a connection module pointed at
 * a selection page and a temp-file folder, and customer data. Main then runs one insert command
 * with two supply systems and one extract system, and prints a statistics.csv path under the
 * customer data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelviLix.Plugins.Application.Hood;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Hood;

namespace HoodExample
{
    public class ExampleHoodApplication : HoodApplication
    {
        public ExampleHoodApplication() : base("Hood example plugin", "HoodExample.log4net")
        {
            HoodService = new ConsoleHoodService();
            this.HoodConnModule = new HoodConnectionModule("http://hood-selection.example/HoodSelection.aspx", "http://hood-selection.example/Tempfiles/");
            this.CustomerData = CustomerData.CreateCustomerData("Example", "Hood example", "BelviLix", "HoodExample");
        }

        public static void Main()
        {
            var application = new ExampleHoodApplication();
            // Supply uses keys 1 and 2 and extract uses key 3, so no id is shared between the two
            // dictionaries.
            var supplySystems = new Dictionary<int, string> { { 1, "Supply air 1" }, { 2, "Supply air 2" } };
            var extractSystems = new Dictionary<int, string> { { 3, "Kitchen extract" } };
            application.CommandInsert(new Version(1, 0), supplySystems, extractSystems);
            Console.WriteLine("Statistics: " + Path.Combine(application.CustomerData.DataFolder, "statistics.csv"));
        }

        public override string GetPlatformName()
        {
            return "AutoCAD";
        }

        public override string GetPlatformVersion()
        {
            return "2024";
        }
    }

    public class ConsoleHoodService : HoodService
    {
        public override string InsertHood(BelviLixHood hood)
        {
            // Only the first module's product code is printed, and a hood with an empty
            // HoodModules list makes this index throw.
            Console.WriteLine("Inserted hood " + hood.HoodModules[0].ProductCode + " as element H-1");
            // Every call returns this same element id, whatever hood is passed.
            return "H-1";
        }
    }
}
