/*
 * Subclasses HoodApplication so a test can call its CommandInsert directly, with a nested service
 * that records the inserted hood in a static field and returns the id H-7. The overridden platform
 * name and version end up in the statistics line that the test checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelviLix.Plugins.Application.Hood;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Hood;
using Xunit;

namespace Program.Tests
{
    [Collection("Stand-ins")]
    public class HoodTests : HoodApplication
    {
        /// <summary>
        /// Static so that the nested service class can hand the hood back to the test.
        /// </summary>
        private static BelviLixHood insertedHood;

        private readonly StandInFixture fixture;

        public HoodTests(StandInFixture fixture) : base("Hood test plugin", "none.log4net")
        {
            this.fixture = fixture;
            // Swaps in the recording service so that no real hood service takes part in the
            // insert.
            HoodService = new TestHoodService();
            this.HoodConnModule = new HoodConnectionModule("http://hood-selection.example/HoodSelection.aspx", "http://hood-selection.example/Tempfiles/");
            this.CustomerData = CustomerData.CreateCustomerData("Test", "Hood test", "BelviLix", "HoodTests");
        }

        [Fact]
        public void CommandInsertInsertsTheChosenHoodAndCountsIt()
        {
            var statisticsFile = Path.Combine(this.CustomerData.DataFolder, "statistics.csv");
            // Removing earlier results leaves exactly one line for Single to find.
            File.Delete(statisticsFile);
            File.WriteAllText(this.fixture.FormsFile, "ProductCode=HOOD-900\n");
            this.CommandInsert(new Version(1, 0), new Dictionary<int, string> { { 1, "Supply" } }, new Dictionary<int, string> { { 2, "Extract" } });

            Assert.Equal("HOOD-900", insertedHood.HoodModules[0].ProductCode);
            // Only the tail of the line is fixed by this test: the plugin name, the action, the
            // product code from the form, the id from the service, then the platform name and
            // version from the overrides below.
            Assert.EndsWith(";Hood test plugin;ProductInsert;HOOD-900;H-7;AutoCAD;2024", File.ReadAllLines(statisticsFile).Single());
        }

        public override string GetPlatformName()
        {
            return "AutoCAD";
        }

        public override string GetPlatformVersion()
        {
            return "2024";
        }

        private class TestHoodService : HoodService
        {
            public override string InsertHood(BelviLixHood hood)
            {
                insertedHood = hood;
                return "H-7";
            }
        }
    }
}
