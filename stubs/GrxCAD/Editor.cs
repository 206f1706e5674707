// Stand-in for the CAD program's .NET API (GrxCAD): not the CAD program. Only what src/ calls.
// Prompts read the next line of standard input; selections work on the geometry of model space
// and ignore the view.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;

namespace GrxCAD.EditorInput
{
    public enum PromptStatus { None = 5000, OK = 5100, Error = -5001, Cancel = -5002 }
    public enum SamplerStatus { OK = 0, NoChange = 1, Cancel = 2 }

    [Flags]
    public enum UserInputControls { GovernedByOrthoMode = 1, NoNegativeResponseAccepted = 4, AcceptMouseUpAsPoint = 256 }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string text) { Status = status; StringResult = text; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
    }

    public sealed class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value) : base(status, "") { Value = value; }
        public Point3d Value { get; }
    }

    public sealed class PromptSelectionResult
    {
        internal PromptSelectionResult(ObjectId[] ids)
        {
            Status = ids.Length > 0 ? PromptStatus.OK : PromptStatus.Error;
            Value = ids.Length > 0 ? new SelectionSet(ids) : null;
        }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public sealed class SelectionSet
    {
        readonly ObjectId[] ids;
        internal SelectionSet(ObjectId[] ids) { this.ids = ids; }
        public int Count => ids.Length;
        public ObjectId[] GetObjectIds() => (ObjectId[])ids.Clone();
    }

    /// <summary>Its values are ANDed: code 0 the entity type by DXF name, code 8 the layer; each a
    /// comma list, without case, with * and ? wildcards.</summary>
    public sealed class SelectionFilter
    {
        readonly TypedValue[] values;
        public SelectionFilter(TypedValue[] value) { values = value; }

        internal bool Passes(Entity e) => values.All(v =>
            Matches(v.Value.ToString(), v.TypeCode == (short)DxfCode.Start ? e.DxfName : v.TypeCode == (short)DxfCode.LayerName ? e.Layer : null));

        static bool Matches(string patterns, string name) => name != null && patterns.Split(',').Any(p =>
            Regex.IsMatch(name, "^" + Regex.Escape(p).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));
    }

    public class PromptStringOptions
    {
        public PromptStringOptions(string message) { Message = message; }
        public string Message { get; set; }
        public bool AllowSpaces { get; set; }
        public bool UseDefaultValue { get; set; }
        public string DefaultValue { get; set; }
    }

    public class PromptPointOptions
    {
        public PromptPointOptions(string message) { Message = message; }
        public string Message { get; set; }
    }

    public class JigPromptPointOptions
    {
        public string Message { get; set; }
        public UserInputControls UserInputControls { get; set; }
    }

    public sealed class JigPrompts
    {
        readonly Editor editor;
        internal JigPrompts(Editor editor) { this.editor = editor; }
        public PromptPointResult AcquirePoint(JigPromptPointOptions options) => editor.ReadPoint(options.Message);
    }

    public abstract class Jig { }

    /// <summary>The editor asks the jig for points until it takes one, then has it draw.</summary>
    public abstract class DrawJig : Jig
    {
        protected internal abstract SamplerStatus Sampler(JigPrompts prompts);
        protected internal abstract bool WorldDraw(GraphicsInterface.WorldDraw draw);
    }

    public sealed class Editor
    {
        readonly Database database;
        ViewTableRecord view = new ViewTableRecord();

        internal Editor(Database database) { this.database = database; }

        public void WriteMessage(string message) => Console.Write(message);

        public PromptResult GetString(PromptStringOptions options)
        {
            Console.Write(options.Message);
            string line = Console.ReadLine();
            // AllowSpaces, UseDefaultValue and DefaultValue are ignored, and an empty line
            // cancels. In the library, a space ends the input unless AllowSpaces is set, and Enter
            // with UseDefaultValue set returns DefaultValue.
            return string.IsNullOrEmpty(line) ? new PromptResult(PromptStatus.Cancel, "") : new PromptResult(PromptStatus.OK, line);
        }

        public PromptPointResult GetPoint(PromptPointOptions options) => ReadPoint(options.Message);

        /// <summary>A point typed as x,y or x,y,z; an empty line or the end of input cancels.</summary>
        internal PromptPointResult ReadPoint(string message)
        {
            Console.Write(message);
            string[] parts = (Console.ReadLine() ?? "").Split(',');
            var xyz = new double[3];
            for (int i = 0; i < parts.Length && i < 3; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out xyz[i]) || parts.Length < 2)
                    return new PromptPointResult(PromptStatus.Cancel, Point3d.Origin);
            return new PromptPointResult(PromptStatus.OK, new Point3d(xyz[0], xyz[1], xyz[2]));
        }

        public PromptResult Drag(Jig jig)
        {
            var drawJig = (DrawJig)jig;
            while (true)
            {
                SamplerStatus status = drawJig.Sampler(new JigPrompts(this));
                if (status == SamplerStatus.Cancel) return new PromptResult(PromptStatus.Cancel, "");
                if (status == SamplerStatus.OK)
                {
                    drawJig.WorldDraw(new GraphicsInterface.WorldDraw());
                    return new PromptResult(PromptStatus.OK, "");
                }
            }
        }

        public ViewTableRecord GetCurrentView() =>
            new ViewTableRecord { CenterPoint = view.CenterPoint, ViewDirection = view.ViewDirection, Width = view.Width, Height = view.Height };

        public void SetCurrentView(ViewTableRecord value) => view = value;

        /// <summary>As if the user had picked the whole drawing.</summary>
        public PromptSelectionResult GetSelection(SelectionFilter filter) => Select(filter, e => true);
        public PromptSelectionResult SelectAll() => Select(null, e => true);
        public PromptSelectionResult SelectAll(SelectionFilter filter) => Select(filter, e => true);

        /// <summary>Entities wholly inside the window.</summary>
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2, SelectionFilter filter)
        {
            double x0 = Math.Min(pt1.X, pt2.X), x1 = Math.Max(pt1.X, pt2.X), y0 = Math.Min(pt1.Y, pt2.Y), y1 = Math.Max(pt1.Y, pt2.Y);
            return Select(filter, e =>
            {
                var pts = e.Chains().SelectMany(c => c.Points).ToList();
                return pts.Count > 0 && pts.All(p => p.X >= x0 - Plan.Eps && p.X <= x1 + Plan.Eps && p.Y >= y0 - Plan.Eps && p.Y <= y1 + Plan.Eps);
            });
        }

        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2) => SelectCrossingWindow(pt1, pt2, null);

        /// <summary>Entities inside the window or crossing its edges.</summary>
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) =>
            Select(filter, e => Crosses(e, new List<Point3d> { pt1, new Point3d(pt2.X, pt1.Y, 0), pt2, new Point3d(pt1.X, pt2.Y, 0) }, true));

        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon, SelectionFilter filter) =>
            Select(filter, e => Crosses(e, polygon.Cast<Point3d>().ToList(), true));

        /// <summary>Entities that the fence line touches.</summary>
        public PromptSelectionResult SelectFence(Point3dCollection fence, SelectionFilter filter) =>
            Select(filter, e => Crosses(e, fence.Cast<Point3d>().ToList(), false));

        PromptSelectionResult Select(SelectionFilter filter, Func<Entity, bool> where) =>
            new PromptSelectionResult(database.ModelSpace.Entities.Where(e => (filter == null || filter.Passes(e)) && where(e)).Select(e => e.ObjectId).ToArray());

        /// <summary>Whether the entity's outline has a point inside the area, or meets its edges.</summary>
        static bool Crosses(Entity e, List<Point3d> edge, bool area)
        {
            var border = new Chain(edge, area);
            foreach (Chain c in e.Chains())
            {
                if (area && c.Points.Any(p => Plan.Inside(edge, p))) return true;
                if (!area && c.SegmentCount == 0 && Enumerable.Range(0, border.SegmentCount).Any(s =>
                        Plan.Distance(Plan.Lerp(border.Start(s), border.End(s), Plan.Nearest(border.Start(s), border.End(s), c.Points[0], false)), c.Points[0]) <= Plan.Eps))
                    return true;
                for (int i = 0; i < c.SegmentCount; i++)
                    for (int j = 0; j < border.SegmentCount; j++)
                        if (Plan.Cross(c.Start(i), c.End(i), border.Start(j), border.End(j), out double t, out double u) && Plan.Within(t) && Plan.Within(u))
                            return true;
            }
            return false;
        }
    }
}

namespace GrxCAD.GraphicsInterface
{
    /// <summary>Display only: drawing a jig's preview has no effect.</summary>
    public class WorldDraw
    {
        public WorldGeometry Geometry { get; } = new WorldGeometry();
    }

    public class WorldGeometry
    {
        public bool Draw(DatabaseServices.Entity value) => true;
    }

    public class View { }
}
