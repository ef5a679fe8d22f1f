using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Windows;
using BelviLix.Plugins.AutoCAD.Common;
using BelviLix.Plugins.Models.AHU;
using EvvaVel.ACADApplication;
using Xunit;
using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Program.Tests
{
    [Collection("Stand-ins")]
    public class AutoCADTests
    {
        /// <summary>
        /// Answers for the new-unit dialog, written to the forms file; the dimensions here give the
        /// 3000 x 1000 x 1200 box checked below.
        /// </summary>
        private const string NewUnitForm = "Name=AHU-1&ProductCode=SOL-12&Airflow=1.5&Length=3000&Width=1000&Height=1200\n";

        private readonly StandInFixture fixture;

        public AutoCADTests(StandInFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void RibbonHoldsTheCommandsAndAButtonQueuesItsCommand()
        {
            // An empty run only loads the plugin, which builds the ribbon that is read after Main
            // has returned.
            this.Run(string.Empty, string.Empty);
            var buttons = ComponentManager.Ribbon.Tabs.Single(t => t.Title == "Solreren").Panels[0].Source.Items;

            Assert.Equal(new[] { "ENMP_INSERT", "ENMP_UPDATE", "ENMP_VIEW" }, buttons.Select(b => b.CommandParameter));
            // The button only queues its command; the assertion shows it runs at the start of the
            // next Main run.
            buttons[2].CommandHandler.Execute(buttons[2]);
            Assert.Contains("Command: ENMP_VIEW", this.Run(string.Empty, string.Empty));
        }

        /// <summary>
        /// The two inputs put the point before or after an empty line, and the second name is a
        /// very long text, yet the same box must result.
        /// </summary>
        [Theory]
        [InlineData("ENMP_INSERT\n100,200,0\n\n", "AHU-1")]
        [InlineData("ENMP_INSERT\n\n100,200,0\n", "Luftbehandlingsaggregat til køkken, spisestue og opholdsrum på første og anden sal i bygning Ø, med varmegenvinding og køling efter ønske fra bygherren og rådgiveren")]
        public void InsertInstallsTheConfiguredUnitAtThePoint(string input, string name)
        {
            this.Run(input, NewUnitForm.Replace("AHU-1", name));
            var box = LastSolid();

            // The box is centred on the picked point: Length 3000 spans x from 100-1500 to
            // 100+1500, Width 1000 spans y from 200-500 to 200+500, and Height 1200 spans z from
            // -600 to 600.
            Assert.Equal(new Point3d(-1400, -300, -600), box.GeometricExtents.MinPoint);
            Assert.Equal(new Point3d(1600, 700, 600), box.GeometricExtents.MaxPoint);
            Assert.Equal(name, AhuXData.Read(box).Name);
        }

        [Fact]
        public void UpdateGivesTheUnitItsNewDataInPlace()
        {
            this.Run("ENMP_INSERT\n100,200,0\n\n", NewUnitForm);
            var inserted = LastSolid();
            // The update form gives only Length and Airflow, so Width and Height stay as inserted.
            this.Run("ENMP_UPDATE\nALL\n", "Length=4000&Airflow=2.5\n");

            // Same object means the solid is changed where it stands, and no new entity is
            // appended; x now spans 100±2000 around the same centre.
            Assert.Same(inserted, LastSolid());
            Assert.Equal(new Point3d(-1900, -300, -600), inserted.GeometricExtents.MinPoint);
            Assert.Equal(new Point3d(2100, 700, 600), inserted.GeometricExtents.MaxPoint);
            Assert.Equal(2.5, ((BelviLixAhu)AhuXData.Read(inserted)).Airflow);
        }

        [Fact]
        public void ViewWritesTheSelectedUnitOrSaysNoneIsSelected()
        {
            // The first ENMP_VIEW picks the last entity with L; the second gets an empty selection
            // and must print the none-selected message.
            var output = this.Run("ENMP_INSERT\n100,200,0\n\nENMP_VIEW\nL\nENMP_VIEW\n\n", NewUnitForm);

            Assert.Contains("AHU-1 SOL-12 3000 x 1000 x 1200 mm, Airflow: 1.5 m3/s", output);
            Assert.Contains("No Solreren AHU selected.", output);
        }

        private static Solid3d LastSolid()
        {
            var database = AcadApplication.DocumentManager.MdiActiveDocument.Database;
            using (var transaction = database.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)transaction.GetObject(database.CurrentSpaceId, OpenMode.ForRead);
                // The last entity in the current space is taken as the most recently added one;
                // the cast throws if it is not a solid. The transaction is only read from and is
                // disposed without Commit.
                return (Solid3d)transaction.GetObject(space.Cast<ObjectId>().Last(), OpenMode.ForRead);
            }
        }

        private string Run(string input, string forms)
        {
            File.WriteAllText(this.fixture.FormsFile, forms);
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            AutoCADStandIn.Program.Main(new[] { typeof(CustomerAhuPluginApplication).Assembly.Location });
            // Only the output is restored; input stays on the used StringReader until the next Run
            // replaces it.
            Console.SetOut(console);
            return output.ToString();
        }
    }
}
