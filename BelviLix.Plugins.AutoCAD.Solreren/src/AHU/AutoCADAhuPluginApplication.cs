/*
 * Base for AutoCAD plug-ins that draw AHUs as box solids, keeping each AHU's data in its box's
 * extended data through AhuXData. UpdateRibbon builds one ribbon tab from CustomerData.Commands.
 * On insert, CommandInsertAhu picks a point and returns a project with one new AHU.
 * ShowInstallDialog later draws a project's AHUs from that point; the insertionPoint field links
 * the two calls, and the dialog asks for a point itself when none was picked. On update,
 * CommandUpdateAhu gathers AHUs from the drawing, and CommandUpdateAhuPost rebuilds the boxes
 * whose Ids come back. CustomerData must be set before Initialize, Terminate or UpdateRibbon run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Windows;
using BelviLix.Plugins.Application;
using BelviLix.Plugins.Application.Properties;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.AutoCAD.Common;
using BelviLix.Plugins.AutoCAD.UI;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using log4net;
using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Application;

namespace BelviLix.Plugins.AutoCAD.AHU
{
    public abstract class AutoCADAhuPluginApplication : BasePluginApplication
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AutoCADAhuPluginApplication));

        /// <summary>
        /// Written by PickInsertionPoint, even on a cancelled prompt, and read by ShowInstallDialog
        /// as the centre of the first box.
        /// </summary>
        private Point3d insertionPoint;

        protected AutoCADAhuPluginApplication(string pluginName, string loggingConfigurationFile) : base(pluginName, loggingConfigurationFile)
        {
        }

        /// <summary>
        /// The log gets the whole exception, while the user sees only the title and message.
        /// </summary>
        public static void ShowException(Exception ex, string title)
        {
            Log.Error(title, ex);
            AcadApplication.ShowAlertDialog(title + ": " + ex.Message);
        }

        public void Initialize()
        {
            Log.Info(this.CustomerData.GetApplicationNameVersion() + " loaded");
        }

        public void Terminate()
        {
            Log.Info(this.CustomerData.GetApplicationNameVersion() + " unloaded");
        }

        protected void UpdateRibbon()
        {
            var tabs = ComponentManager.Ribbon.Tabs;
            // Removing any tab whose Id is the customer name first means repeated calls replace
            // the tab instead of adding a second one.
            tabs.Remove(tabs.FirstOrDefault(t => t.Id == this.CustomerData.CustomerName));
            var source = new RibbonPanelSource();
            // All buttons go into one panel in the order of Commands. The command Name is the
            // parameter that RibbonCommandHandler sends when the button is used.
            foreach (var command in this.CustomerData.Commands)
            {
                source.Items.Add(new RibbonButton
                {
                    Text = command.Text,
                    Description = command.Description,
                    ShowText = command.ShowText,
                    Image = command.SmallImage,
                    LargeImage = command.LargeImage,
                    ToolTip = new RibbonToolTip { Title = command.Text, Content = command.ToolTip, Image = command.ToolTipImage },
                    CommandParameter = command.Name,
                    CommandHandler = new RibbonCommandHandler()
                });
            }

            var tab = new RibbonTab { Title = this.CustomerData.CustomerName, Id = this.CustomerData.CustomerName };
            tab.Panels.Add(new RibbonPanel { Source = source });
            tabs.Add(tab);
        }

        protected AhuProject CommandInsertAhu(out bool weDidInsert, CustomerData customerData)
        {
            // The result of the point prompt is handed back in weDidInsert. The project is
            // returned even when the prompt was cancelled.
            weDidInsert = this.PickInsertionPoint(customerData);
            // The project takes the drawing's file name without extension, e.g. "Drawing1" from
            // "Drawing1.dwg". It holds one BelviLixAhu with a fresh Id and zero sizes.
            return new AhuProject { Name = Path.GetFileNameWithoutExtension(AcadApplication.DocumentManager.MdiActiveDocument.Name), Ahus = new List<BaseBelviLixAhu> { new BelviLixAhu { Id = Guid.NewGuid() } } };
        }

        protected void ShowInstallDialog(bool weDidInsert, CustomerData customerData, AhuProject project, InstallViewMode mode)
        {
            var document = AcadApplication.DocumentManager.MdiActiveDocument;
            document.Editor.WriteMessage("\n" + Resources.InsertProductsViewTitleText + ":");
            // The list is printed before any point check, so it appears even when drawing is then
            // cancelled.
            project.Ahus.ForEach(ahu => document.Editor.WriteMessage("\n  " + Describe(ahu)));
            // When no point was picked earlier, the user is asked now. A second refusal leaves
            // without drawing anything.
            if (!weDidInsert && !this.PickInsertionPoint(customerData))
            {
                return;
            }

            using (var transaction = document.Database.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)transaction.GetObject(document.Database.CurrentSpaceId, OpenMode.ForWrite);
                // Boxes are laid end to end along X, with the first centred on the insertion
                // point; this needs at least one AHU. For lengths 1000 and 600, x goes -500, 0
                // (first centre), 500, 800 (second centre), 1100. The boxes then span -500..500
                // and 500..1100.
                var x = -project.Ahus[0].Length / 2;
                foreach (var ahu in project.Ahus)
                {
                    x += ahu.Length / 2;
                    var box = new Solid3d();
                    MakeBox(box, ahu, this.insertionPoint + new Vector3d(x, 0, 0));
                    space.AppendEntity(box);
                    transaction.AddNewlyCreatedDBObject(box, true);
                    x += ahu.Length / 2;
                    // Only in InstallAndMove mode is each box, once drawn, offered a move. Enter
                    // or cancel gives a non-OK status and leaves the box where it is.
                    var newPosition = mode == InstallViewMode.InstallAndMove ? document.Editor.GetPoint("\nNew position of " + ahu.Name + " (Enter keeps it): ") : null;
                    if (newPosition != null && newPosition.Status == PromptStatus.OK)
                    {
                        // The displacement runs from the box's current centre to the picked point,
                        // so the point becomes the new centre.
                        box.TransformBy(Matrix3d.Displacement(Centre(box).GetVectorTo(newPosition.Value)));
                    }
                }

                // All boxes are committed together in this one transaction.
                transaction.Commit();
            }
        }

        protected AhuProject CommandUpdateAhu(List<BaseBelviLixAhu> ahusToUpdate, CustomerData customerData, bool selectAll)
        {
            var document = AcadApplication.DocumentManager.MdiActiveDocument;
            // A passed list is used as it is, even when empty. Only null makes the AHUs come from
            // the drawing, either the whole current space or a selection prompt, depending on
            // selectAll.
            return new AhuProject { Name = Path.GetFileNameWithoutExtension(document.Name), Ahus = ahusToUpdate ?? GetAhus(selectAll).Values.ToList() };
        }

        protected void CommandUpdateAhuPost(AhuProject project, AhuProject updatedProject, CustomerData customerData)
        {
            var document = AcadApplication.DocumentManager.MdiActiveDocument;
            // The whole current space is read, not only the AHUs that were sent, so every copy of
            // a returned Id is found.
            var drawnAhus = GetAhus(true);
            var updated = 0;
            using (var transaction = document.Database.TransactionManager.StartTransaction())
            {
                // Only returned AHUs whose Id was also in the sent project are applied. Each drawn
                // box with that Id is rebuilt around its present centre, with the new sizes and
                // data. Sent A only, reply A and B, two boxes carrying A: the count is 2.
                foreach (var ahu in updatedProject.Ahus.Where(a => project.Ahus.Any(p => p.Id == a.Id)))
                {
                    foreach (var id in drawnAhus.Where(d => d.Value.Id == ahu.Id).Select(d => d.Key))
                    {
                        var box = (Solid3d)transaction.GetObject(id, OpenMode.ForWrite);
                        MakeBox(box, ahu, Centre(box));
                        updated++;
                    }
                }

                transaction.Commit();
            }

            // The count is of boxes, not of distinct AHUs.
            document.Editor.WriteMessage("\n{0} {1} AHU(s) updated.", updated, customerData.CustomerName);
        }

        protected void CommandViewAhu(CustomerData customerData)
        {
            var editor = AcadApplication.DocumentManager.MdiActiveDocument.Editor;
            // Prompts for a selection; a cancelled or empty selection gives no AHUs and the
            // message below.
            var ahus = GetAhus(false).Values;
            if (ahus.Count == 0)
            {
                editor.WriteMessage("\nNo " + customerData.CustomerName + " AHU selected.");
            }

            // Only full BelviLixAhu entries are listed, since the airflow exists only on that
            // type.
            foreach (var ahu in ahus.OfType<BelviLixAhu>())
            {
                editor.WriteMessage("\n" + Describe(ahu) + ", " + Resources.AirflowText + " " + ahu.Airflow + " m3/s");
            }
        }

        private bool PickInsertionPoint(CustomerData customerData)
        {
            var point = AcadApplication.DocumentManager.MdiActiveDocument.Editor.GetPoint("\nInsertion point of the " + customerData.CustomerName + " AHU: ");
            this.insertionPoint = point.Value;
            // Only an OK answer counts; the stored point is kept in any case.
            return point.Status == PromptStatus.OK;
        }

        /// <summary>
        /// Maps each object id to the AHU stored on it. With selectAll the whole current space is
        /// scanned. Otherwise a selection is asked for, and a non-OK answer returns an empty map at
        /// once. Objects without AhuXData give null from Read and are left out.
        /// </summary>
        private static Dictionary<ObjectId, BaseBelviLixAhu> GetAhus(bool selectAll)
        {
            var document = AcadApplication.DocumentManager.MdiActiveDocument;
            var ahus = new Dictionary<ObjectId, BaseBelviLixAhu>();
            var selection = selectAll ? null : document.Editor.GetSelection();
            if (selection != null && selection.Status != PromptStatus.OK)
            {
                return ahus;
            }

            using (var transaction = document.Database.TransactionManager.StartTransaction())
            {
                var ids = selection != null ? selection.Value.GetObjectIds() : ((BlockTableRecord)transaction.GetObject(document.Database.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>();
                foreach (var id in ids)
                {
                    var ahu = AhuXData.Read(transaction.GetObject(id, OpenMode.ForRead));
                    if (ahu != null)
                    {
                        ahus.Add(id, ahu);
                    }
                }

                transaction.Commit();
            }

            return ahus;
        }

        private static string Describe(BaseBelviLixAhu ahu)
        {
            // Name "A1", code "P1" with sizes 1000, 600 and 500 gives "A1 P1 1000 x 600 x 500 mm".
            // The numbers use the current culture.
            return string.Format("{0} {1} {2} x {3} x {4} mm", ahu.Name, ahu.ProductCode, ahu.Length, ahu.Width, ahu.Height);
        }

        /// <summary>
        /// Builds the box about the origin, moves it to the centre, then stamps the AHU data on it.
        /// The update path passes the box's own centre so the box stays in place.
        /// </summary>
        private static void MakeBox(Solid3d box, BaseBelviLixAhu ahu, Point3d centre)
        {
            box.CreateBox(ahu.Length, ahu.Width, ahu.Height);
            box.TransformBy(Matrix3d.Displacement(Point3d.Origin.GetVectorTo(centre)));
            AhuXData.Write(box, ahu);
        }

        private static Point3d Centre(Entity entity)
        {
            // Midpoint of the extents: min (0,0,0) and max (1000,600,500) give (500,300,250).
            var extents = entity.GeometricExtents;
            return new Point3d((extents.MinPoint.X + extents.MaxPoint.X) / 2, (extents.MinPoint.Y + extents.MaxPoint.Y) / 2, (extents.MinPoint.Z + extents.MaxPoint.Z) / 2);
        }
    }
}
