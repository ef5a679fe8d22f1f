// Stand-in for AutoCAD: the API members that the plug-in calls, and a Main that does AutoCAD's part (loads the
// plug-in and runs the commands and prompt answers read from standard input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;

namespace AutoCADStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => Assembly.LoadFrom(Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll"));
            var type = Assembly.LoadFrom(args[0]).GetTypes().First(t => !t.IsAbstract && typeof(IExtensionApplication).IsAssignableFrom(t));
            var application = (IExtensionApplication)Activator.CreateInstance(type);
            application.Initialize();
            foreach (var tab in ComponentManager.Ribbon.Tabs)
            {
                Console.WriteLine("Ribbon tab " + tab.Title + ":");
                foreach (var button in tab.Panels.SelectMany(p => p.Source.Items))
                {
                    Console.WriteLine("  [" + button.Text + "] " + ((RibbonToolTip)button.ToolTip).Content + " (" + button.CommandParameter + ")");
                }
            }

            var document = Application.DocumentManager.MdiActiveDocument;
            string line;
            while ((line = document.Queued.Count > 0 ? document.Queued.Dequeue() : Console.ReadLine()) != null)
            {
                var name = line.Trim();
                var command = type.GetMethods().FirstOrDefault(m => m.GetCustomAttributes<CommandMethodAttribute>().Any(a => a.GlobalName.Equals(name, StringComparison.OrdinalIgnoreCase)));
                if (name.Length > 0)
                {
                    Console.WriteLine("\nCommand: " + name);
                    if (command == null)
                    {
                        Console.WriteLine("Unknown command.");
                    }
                    else
                    {
                        command.Invoke(application, null);
                    }
                }
            }

            application.Terminate();
            Console.WriteLine("\nDrawing:");
            var handle = 0;
            foreach (var entity in document.Database.ModelSpace.Select(id => (Entity)id.DBObject))
            {
                var xdata = entity.XData == null ? string.Empty : string.Concat(entity.XData.AsArray().Select(v => v.Value));
                Console.WriteLine("{0:X} {1} {2} {3} {4}", ++handle, entity.GetType().Name, entity.GeometricExtents.MinPoint, entity.GeometricExtents.MaxPoint, xdata);
            }
        }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();

        void Terminate();
    }

    public enum CommandFlags
    {
        Modal,
        Session
    }

    public class CommandMethodAttribute : Attribute
    {
        /// <summary>
        /// The flags argument is dropped in this stub; AutoCAD's CommandMethodAttribute keeps it in
        /// its Flags property.
        /// </summary>
        public CommandMethodAttribute(string globalName, CommandFlags flags = CommandFlags.Modal)
        {
            this.GlobalName = globalName;
        }

        public string GlobalName { get; private set; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static void ShowAlertDialog(string message)
        {
            Console.WriteLine("\n[Alert] " + message);
        }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; } = new Document();
    }

    public class Document
    {
        internal readonly Queue<string> Queued = new Queue<string>();

        /// <summary>
        /// A fixed name in this stub; AutoCAD gives the open drawing's own name.
        /// </summary>
        public string Name { get; } = "Drawing1.dwg";

        public Database Database { get; } = new Database();

        public Editor Editor { get; } = new Editor();

        /// <summary>
        /// This stub only queues the text for Main and ignores the three flags; AutoCAD runs the
        /// string on the document's command line.
        /// </summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            this.Queued.Enqueue(command);
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        OK,
        None,
        Cancel,
        Error
    }

    public class PromptPointResult
    {
        public PromptStatus Status { get; internal set; }

        public Point3d Value { get; internal set; }
    }

    public class PromptSelectionResult
    {
        public PromptStatus Status { get; internal set; }

        public SelectionSet Value { get; internal set; }
    }

    public class SelectionSet
    {
        private readonly ObjectId[] ids;

        internal SelectionSet(ObjectId[] ids)
        {
            this.ids = ids;
        }

        public ObjectId[] GetObjectIds()
        {
            return this.ids;
        }
    }

    public class Editor
    {
        public PromptPointResult GetPoint(string message)
        {
            var answer = Prompt(message);
            if (string.IsNullOrWhiteSpace(answer))
            {
                return new PromptPointResult { Status = answer == null ? PromptStatus.Cancel : PromptStatus.None };
            }

            var c = answer.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).Concat(new[] { 0.0 }).ToArray();
            return new PromptPointResult { Status = PromptStatus.OK, Value = new Point3d(c[0], c[1], c[2]) };
        }

        /// <summary>
        /// This stub understands only ALL or L typed on standard input, unlike AutoCAD's
        /// interactive object picking.
        /// </summary>
        public PromptSelectionResult GetSelection()
        {
            var answer = (Prompt("\nSelect objects (ALL or L): ") ?? string.Empty).Trim().ToUpperInvariant();
            var all = Application.DocumentManager.MdiActiveDocument.Database.ModelSpace.ToArray();
            var ids = answer == "ALL" ? all : answer == "L" ? all.Skip(all.Length - 1).ToArray() : new ObjectId[0];
            return new PromptSelectionResult { Status = ids.Length > 0 ? PromptStatus.OK : PromptStatus.Error, Value = new SelectionSet(ids) };
        }

        public void WriteMessage(string message, params object[] parameter)
        {
            Console.Write(message, parameter);
        }

        private static string Prompt(string message)
        {
            Console.Write(message);
            var answer = Console.ReadLine();
            Console.WriteLine(answer);
            return answer;
        }
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public static Point3d Origin
        {
            get { return new Point3d(0, 0, 0); }
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public static Point3d operator +(Point3d point, Vector3d vector)
        {
            return new Point3d(point.X + vector.X, point.Y + vector.Y, point.Z + vector.Z);
        }

        public Vector3d GetVectorTo(Point3d point)
        {
            return new Vector3d(point.X - this.X, point.Y - this.Y, point.Z - this.Z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", this.X, this.Y, this.Z);
        }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }
    }

    public struct Matrix3d
    {
        internal Vector3d Translation;

        public static Matrix3d Displacement(Vector3d vector)
        {
            return new Matrix3d { Translation = vector };
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    public enum DxfCode
    {
        ExtendedDataAsciiString = 1000,
        ExtendedDataRegAppName = 1001
    }

    public struct ObjectId
    {
        internal ObjectId(DBObject dbObject)
        {
            this.DBObject = dbObject;
        }

        internal DBObject DBObject { get; }
    }

    public class Database
    {
        internal readonly BlockTableRecord ModelSpace = new BlockTableRecord();

        public ObjectId CurrentSpaceId
        {
            // Always model space in this stub; AutoCAD gives whichever space is current, which may
            // be a paper space layout.
            get { return new ObjectId(this.ModelSpace); }
        }

        public TransactionManager TransactionManager { get; } = new TransactionManager();
    }

    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }

    public class Transaction : IDisposable
    {
        /// <summary>
        /// The mode is ignored in this stub, so an object opened for read can still be changed;
        /// AutoCAD throws when such an object is modified.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return id.DBObject;
        }

        public void AddNewlyCreatedDBObject(DBObject dbObject, bool add)
        {
        }

        public void Commit()
        {
        }

        /// <summary>
        /// Disposing does nothing here, so changes stay even without Commit; in AutoCAD, disposing
        /// an uncommitted transaction aborts its changes.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DBObject
    {
        public ResultBuffer XData { get; set; }
    }

    public abstract class Entity : DBObject
    {
        public abstract Extents3d GeometricExtents { get; }

        public abstract void TransformBy(Matrix3d transform);
    }

    public class Solid3d : Entity
    {
        private Extents3d extents;

        public override Extents3d GeometricExtents
        {
            get { return this.extents; }
        }

        public void CreateBox(double xLength, double yLength, double zLength)
        {
            this.extents = new Extents3d(new Point3d(-xLength / 2, -yLength / 2, -zLength / 2), new Point3d(xLength / 2, yLength / 2, zLength / 2));
        }

        /// <summary>
        /// Only a translation is applied in this stub; AutoCAD's TransformBy applies the full
        /// matrix.
        /// </summary>
        public override void TransformBy(Matrix3d transform)
        {
            this.extents = new Extents3d(this.extents.MinPoint + transform.Translation, this.extents.MaxPoint + transform.Translation);
        }
    }

    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max)
        {
            this.MinPoint = min;
            this.MaxPoint = max;
        }

        public Point3d MinPoint { get; }

        public Point3d MaxPoint { get; }
    }

    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        private readonly List<Entity> entities = new List<Entity>();

        public ObjectId AppendEntity(Entity entity)
        {
            this.entities.Add(entity);
            return new ObjectId(entity);
        }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            return this.entities.Select(e => new ObjectId(e)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public struct TypedValue
    {
        /// <summary>
        /// The type code is not kept in this stub; AutoCAD's TypedValue exposes it as TypeCode.
        /// </summary>
        public TypedValue(int typeCode, object value)
        {
            if (typeCode == (int)DxfCode.ExtendedDataAsciiString && System.Text.Encoding.UTF8.GetByteCount((string)value) > 255)
            {
                throw new ArgumentException("Extended data strings hold at most 255 bytes.");
            }

            this.Value = value;
        }

        public object Value { get; }
    }

    public class ResultBuffer
    {
        private readonly TypedValue[] values;

        public ResultBuffer(params TypedValue[] values)
        {
            this.values = values;
        }

        public TypedValue[] AsArray()
        {
            return this.values;
        }
    }
}

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; } = new RibbonControl();
    }

    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }

    public class RibbonTab
    {
        public string Title { get; set; }

        public string Id { get; set; }

        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }

    public class RibbonPanelSource
    {
        public string Title { get; set; }

        public List<RibbonButton> Items { get; } = new List<RibbonButton>();
    }

    public class RibbonButton
    {
        public string Text { get; set; }

        public string Description { get; set; }

        public bool ShowText { get; set; }

        public Image Image { get; set; }

        public Image LargeImage { get; set; }

        public object ToolTip { get; set; }

        public object CommandParameter { get; set; }

        public ICommand CommandHandler { get; set; }
    }

    public class RibbonToolTip
    {
        public string Title { get; set; }

        public object Content { get; set; }

        public Image Image { get; set; }
    }
}
