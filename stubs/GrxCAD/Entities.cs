// Stand-in for the CAD program's .NET API (GrxCAD): not the CAD program. Only what src/ calls.
// Curves are worked in plan on straight segments: bulges are kept but not drawn as arcs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using GrxCAD.Colors;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using Color = GrxCAD.Colors.Color;
using Exception = GrxCAD.Runtime.Exception;

namespace GrxCAD.DatabaseServices
{
    public enum Intersect { OnBothOperands = 0, ExtendThis = 1 }
    public enum Poly2dType { SimplePoly = 0 }
    public enum Vertex2dType { SimpleVertex = 0, SplineControlVertex = 2 }
    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2 }
    public enum TextVerticalMode { TextBase = 0, TextVerticalMid = 2, TextTop = 3 }

    /// <summary>A run of points in plan, the outline of an entity; one point for a point-like one.</summary>
    internal sealed class Chain
    {
        internal Chain(IEnumerable<Point3d> points, bool closed) { Points = points.ToList(); Closed = closed && Points.Count > 2; }
        internal List<Point3d> Points { get; }
        internal bool Closed { get; }
        internal int SegmentCount => Points.Count < 2 ? 0 : Closed ? Points.Count : Points.Count - 1;
        internal Point3d Start(int s) => Points[s];
        internal Point3d End(int s) => Points[(s + 1) % Points.Count];
    }

    [Serializable]
    public abstract class Entity : DBObject
    {
        string layer = "0";

        public Color Color { get; set; } = Color.ByLayer;

        /// <summary>Setting a layer the drawing does not have throws.</summary>
        public string Layer
        {
            get => layer;
            set => layer = ((LayerTableRecord)Transaction.Open(Owning.Layers[value], OpenMode.ForRead, false)).Name;
        }

        public ObjectId LayerId => Owning.Layers.Has(layer) ? Owning.Layers[layer] : ObjectId.Null;

        /// <summary>An entity on a locked layer can't be opened for write.</summary>
        internal bool OnLockedLayer => !LayerId.IsNull && ((LayerTableRecord)Owning.store.Get(LayerId)).IsLocked;

        Database Owning => Database ?? HostApplicationServices.WorkingDatabase;

        /// <summary>The current layer of the working drawing, and colour by layer.</summary>
        public void SetDatabaseDefaults()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            layer = ((LayerTableRecord)Transaction.Open(db.Clayer, OpenMode.ForRead, true)).Name;
            Color = Color.ByLayer;
        }

        public void Highlight() { }

        public Extents3d GeometricExtents
        {
            get
            {
                var pts = Chains().SelectMany(c => c.Points).ToList();
                if (pts.Count == 0) throw new Exception(ErrorStatus.InvalidInput, "no extents");
                return new Extents3d(new Point3d(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Min(p => p.Z)),
                                     new Point3d(pts.Max(p => p.X), pts.Max(p => p.Y), pts.Max(p => p.Z)));
            }
        }

        /// <summary>
        /// Only the translation part of the matrix is applied, so rotation, scaling and mirroring
        /// are dropped. The CAD program applies the whole matrix.
        /// </summary>
        public void TransformBy(Matrix3d transform) => Move(transform.Translation);

        public void GetStretchPoints(Point3dCollection points)
        {
            foreach (Chain c in Chains()) foreach (Point3d p in c.Points) points.Add(p);
        }

        public void IntersectWith(Entity entity, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
            => IntersectWith(entity, intersectType, false, points);

        /// <summary>Crossings in the projection plane (the plug-in passes the XY plane).</summary>
        public void IntersectWith(Entity entity, Intersect intersectType, Plane projectionPlane, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
            => IntersectWith(entity, intersectType, true, points);

        /// <summary>Points on this entity where it meets the other in plan; unprojected, both must
        /// also be at the same height there.</summary>
        void IntersectWith(Entity other, Intersect type, bool projected, Point3dCollection points)
        {
            bool extendThis = type == Intersect.ExtendThis;
            foreach (Chain a in Chains())
                foreach (Chain b in other.Chains())
                    for (int i = 0; i < a.SegmentCount; i++)
                        for (int j = 0; j < b.SegmentCount; j++)
                        {
                            if (!Plan.Cross(a.Start(i), a.End(i), b.Start(j), b.End(j), out double t, out double u)
                                || !Allowed(a, i, t, extendThis) || !Allowed(b, j, u, false)) continue;
                            Point3d p = Plan.Lerp(a.Start(i), a.End(i), t), q = Plan.Lerp(b.Start(j), b.End(j), u);
                            if ((projected || Math.Abs(p.Z - q.Z) <= Plan.Eps) && !points.Contains(p)) points.Add(p);
                        }
        }

        /// <summary>Within the segment, or beyond the open chain's end when it is extended.</summary>
        static bool Allowed(Chain c, int s, double t, bool extend) =>
            (t >= -Plan.Eps || extend && !c.Closed && s == 0) && (t <= 1 + Plan.Eps || extend && !c.Closed && s == c.SegmentCount - 1);

        internal abstract string DxfName { get; }
        internal abstract IEnumerable<Chain> Chains();
        internal abstract void Move(Vector3d v);
    }

    [Serializable]
    public abstract class Curve : Entity
    {
        /// <summary>The vertices in world coordinates.</summary>
        internal abstract List<Point3d> Vertices { get; }
        internal virtual bool IsClosed => false;
        internal virtual double BulgeAt(int segment) => 0;
        internal abstract Curve MakePiece(List<Point3d> points, List<double> bulges);
        internal override IEnumerable<Chain> Chains() { yield return Shape; }
        Chain Shape => new Chain(Vertices, IsClosed);

        public bool Closed => IsClosed;
        public Point3d StartPoint => Vertices[0];
        public Point3d EndPoint => IsClosed ? Vertices[0] : Vertices[Vertices.Count - 1];

        public double Length
        {
            get
            {
                Chain c = Shape;
                return Enumerable.Range(0, c.SegmentCount).Sum(s => c.Start(s).DistanceTo(c.End(s)));
            }
        }

        public double Area
        {
            get
            {
                List<Point3d> v = Vertices;
                double twice = 0;
                for (int i = 0; i < v.Count; i++) twice += v[i].X * v[(i + 1) % v.Count].Y - v[(i + 1) % v.Count].X * v[i].Y;
                return Math.Abs(twice) / 2;
            }
        }

        public Point3d GetClosestPointTo(Point3d givenPoint, bool extend) => GetPointAtParameter(ParameterNear(givenPoint, extend));

        /// <summary>The plug-in projects along Z, which in plan is the same as the plain call.</summary>
        public Point3d GetClosestPointTo(Point3d givenPoint, Vector3d direction, bool extend) => GetClosestPointTo(givenPoint, extend);

        /// <summary>Parameter = segment index + fraction along it.</summary>
        public double GetParameterAtPoint(Point3d point) => ParameterNear(point, false);

        /// <summary>
        /// For every kind of curve here, a parameter is the segment index plus the fraction along
        /// that segment. In the CAD program a line's parameter runs with distance and a circle's
        /// with the angle in radians. GetParameterAtPoint there throws for a point off the curve,
        /// rather than taking the nearest point as here.
        /// </summary>
        internal Point3d GetPointAtParameter(double value)
        {
            Chain c = Shape;
            if (c.SegmentCount == 0) return c.Points[0];
            int s = Math.Max(0, Math.Min(c.SegmentCount - 1, (int)Math.Floor(value)));
            return Plan.Lerp(c.Start(s), c.End(s), value - s);
        }

        public double GetDistanceAtParameter(double value)
        {
            Chain c = Shape;
            int s = Math.Max(0, Math.Min(c.SegmentCount - 1, (int)Math.Floor(value)));
            return Enumerable.Range(0, s).Sum(i => c.Start(i).DistanceTo(c.End(i))) + (value - s) * c.Start(s).DistanceTo(c.End(s));
        }

        public Point3d GetPointAtDist(double value)
        {
            Chain c = Shape;
            for (int s = 0; s < c.SegmentCount; s++)
            {
                double len = c.Start(s).DistanceTo(c.End(s));
                if (value <= len || s == c.SegmentCount - 1) return Plan.Lerp(c.Start(s), c.End(s), len == 0 ? 0 : value / len);
                value -= len;
            }
            return c.Points[0];
        }

        double ParameterNear(Point3d p, bool extend)
        {
            Chain c = Shape;
            double best = double.MaxValue, parameter = 0;
            for (int s = 0; s < c.SegmentCount; s++)
            {
                double t = Plan.Nearest(c.Start(s), c.End(s), p, true);
                if (!(extend && !c.Closed && s == 0)) t = Math.Max(0, t);
                if (!(extend && !c.Closed && s == c.SegmentCount - 1)) t = Math.Min(1, t);
                double d = Plan.Distance(Plan.Lerp(c.Start(s), c.End(s), t), p);
                if (d < best) { best = d; parameter = s + t; }
            }
            return parameter;
        }

        /// <summary>Pieces between the split points, new curves of the same kind whose ends are the
        /// split points themselves; split points at the ends of an open curve are passed over.</summary>
        public DBObjectCollection GetSplitCurves(Point3dCollection points)
        {
            Chain c = Shape;
            int n = c.SegmentCount;
            var cuts = new SortedDictionary<double, Point3d>();
            foreach (Point3d p in points)
            {
                double t = ParameterNear(p, false);
                if ((IsClosed || t > Plan.Eps && t < n - Plan.Eps) && !cuts.Keys.Any(k => Math.Abs(k - t) <= Plan.Eps))
                    cuts[t] = new Point3d(p.X, p.Y, GetPointAtParameter(t).Z);
            }
            var bounds = cuts.ToList();
            if (!IsClosed)
            {
                bounds.Insert(0, new KeyValuePair<double, Point3d>(0, StartPoint));
                bounds.Add(new KeyValuePair<double, Point3d>(n, EndPoint));
            }
            else if (bounds.Count > 0) bounds.Add(new KeyValuePair<double, Point3d>(bounds[0].Key + n, bounds[0].Value));
            var pieces = new DBObjectCollection();
            for (int i = 0; i + 1 < bounds.Count; i++)
            {
                double from = bounds[i].Key, to = bounds[i + 1].Key;
                var pts = new List<Point3d> { bounds[i].Value };
                var bulges = new List<double> { BulgeAt((int)Math.Floor(from) % Vertices.Count) };
                for (int v = (int)Math.Floor(from) + 1; v < to; v++)
                {
                    pts.Add(Vertices[v % Vertices.Count]);
                    bulges.Add(BulgeAt(v % Vertices.Count));
                }
                pts.Add(bounds[i + 1].Value);
                bulges.Add(0);
                Curve piece = MakePiece(pts, bulges);
                piece.Layer = Layer;
                piece.Color = Color;
                pieces.Add(piece);
            }
            return pieces;
        }
    }

    [Serializable]
    public class Polyline : Curve
    {
        [Serializable]
        struct Vertex
        {
            internal Point2d Point;
            internal double Bulge, StartWidth, EndWidth;
        }

        List<Vertex> vertices = new List<Vertex>();

        public double Elevation { get; set; }
        public new bool Closed { get; set; }
        public int NumberOfVertices => vertices.Count;

        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth) =>
            vertices.Insert(index, new Vertex { Point = pt, Bulge = bulge, StartWidth = startWidth, EndWidth = endWidth });

        public Point2d GetPoint2dAt(int index) => vertices[index].Point;
        public Point3d GetPoint3dAt(int index) => new Point3d(vertices[index].Point.X, vertices[index].Point.Y, Elevation);
        public double GetBulgeAt(int index) => vertices[index].Bulge;
        public void SetBulgeAt(int index, double bulge) { Vertex v = vertices[index]; v.Bulge = bulge; vertices[index] = v; }

        internal override string DxfName => "LWPOLYLINE";
        internal override List<Point3d> Vertices => Enumerable.Range(0, vertices.Count).Select(GetPoint3dAt).ToList();
        internal override bool IsClosed => Closed;
        internal override double BulgeAt(int segment) => vertices[segment].Bulge;
        internal override void CopyParts() => vertices = new List<Vertex>(vertices);

        internal override void Move(Vector3d v)
        {
            vertices = vertices.Select(x => { x.Point = new Point2d(x.Point.X + v.X, x.Point.Y + v.Y); return x; }).ToList();
            Elevation += v.Z;
        }

        internal override Curve MakePiece(List<Point3d> points, List<double> bulges)
        {
            var piece = new Polyline { Elevation = Elevation };
            for (int i = 0; i < points.Count; i++) piece.AddVertexAt(i, points[i].Plan, bulges[i], 0, 0);
            return piece;
        }
    }

    /// <summary>An old-style 2D polyline; its vertices become objects of the drawing when listed.</summary>
    [Serializable]
    public class Polyline2d : Curve, IEnumerable
    {
        List<Vertex2d> vertices = new List<Vertex2d>();
        double elevation;

        public Polyline2d(Poly2dType type, Point3dCollection vertices, double elevation, bool closed, double startWidth, double endWidth, DoubleCollection bulges)
        {
            for (int i = 0; i < vertices.Count; i++)
                this.vertices.Add(new Vertex2d { Position = new Point3d(vertices[i].X, vertices[i].Y, elevation), Bulge = bulges == null ? 0 : bulges[i] });
            this.elevation = elevation;
            Closed = closed;
        }

        public double Elevation
        {
            get => elevation;
            set { elevation = value; vertices.ForEach(v => v.Position = new Point3d(v.Position.X, v.Position.Y, value)); }
        }

        public new bool Closed { get; set; }

        public IEnumerator GetEnumerator()
        {
            foreach (Vertex2d v in vertices) if (v.ObjectId.IsNull) id.store.Add(v, id);
            return vertices.Select(v => v.ObjectId).ToList().GetEnumerator();
        }

        internal override string DxfName => "POLYLINE";
        internal override List<Point3d> Vertices => vertices.Select(v => v.Position).ToList();
        internal override bool IsClosed => Closed;
        internal override double BulgeAt(int segment) => vertices[segment].Bulge;
        internal override void CopyParts() => vertices = vertices.Select(v => (Vertex2d)v.Copy()).ToList();
        internal override void Move(Vector3d v) { vertices.ForEach(x => x.Move(v)); elevation += v.Z; }

        internal override Curve MakePiece(List<Point3d> points, List<double> bulges)
        {
            var dc = new DoubleCollection();
            dc.AddRange(bulges);
            return new Polyline2d(Poly2dType.SimplePoly, new Point3dCollection(points.ToArray()), Elevation, false, 0, 0, dc);
        }
    }

    [Serializable]
    public class Vertex2d : Entity
    {
        public Point3d Position { get; set; }
        public double Bulge { get; set; }
        /// <summary>
        /// This is always SimpleVertex here, so a check for spline control vertices never matches.
        /// The CAD program reports each vertex's real type.
        /// </summary>
        public Vertex2dType VertexType => Vertex2dType.SimpleVertex;
        internal override string DxfName => "VERTEX";
        internal override IEnumerable<Chain> Chains() { yield return new Chain(new[] { Position }, false); }
        internal override void Move(Vector3d v) => Position += v;
    }

    /// <summary>A 3D polyline; the plug-in only reads its vertices.</summary>
    [Serializable]
    public class Polyline3d : Curve, IEnumerable
    {
        readonly List<PolylineVertex3d> vertices = new List<PolylineVertex3d>();

        public IEnumerator GetEnumerator()
        {
            foreach (PolylineVertex3d v in vertices) if (v.ObjectId.IsNull) id.store.Add(v, id);
            return vertices.Select(v => v.ObjectId).ToList().GetEnumerator();
        }

        internal override string DxfName => "POLYLINE";
        internal override List<Point3d> Vertices => vertices.Select(v => v.Position).ToList();
        internal override void Move(Vector3d v) => vertices.ForEach(x => x.Move(v));
        /// <summary>
        /// This throws here. The CAD program splits a 3D polyline into 3D polyline pieces.
        /// </summary>
        internal override Curve MakePiece(List<Point3d> points, List<double> bulges) => throw new Exception(ErrorStatus.NotApplicable);
    }

    [Serializable]
    public class PolylineVertex3d : Entity
    {
        public Point3d Position { get; set; }
        internal override string DxfName => "VERTEX";
        internal override IEnumerable<Chain> Chains() { yield return new Chain(new[] { Position }, false); }
        internal override void Move(Vector3d v) => Position += v;
    }

    [Serializable]
    public class Line : Curve
    {
        public Line() { }
        public Line(Point3d pointer1, Point3d pointer2) { StartPoint = pointer1; EndPoint = pointer2; }
        public new Point3d StartPoint { get; set; }
        public new Point3d EndPoint { get; set; }
        internal override string DxfName => "LINE";
        internal override List<Point3d> Vertices => new List<Point3d> { StartPoint, EndPoint };
        internal override void Move(Vector3d v) { StartPoint += v; EndPoint += v; }
        internal override Curve MakePiece(List<Point3d> points, List<double> bulges) => new Line(points[0], points[points.Count - 1]);
    }

    /// <summary>A circle, worked as a 64-sided polygon.</summary>
    [Serializable]
    public class Circle : Curve
    {
        public Point3d Center { get; set; }
        public double Radius { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        internal override string DxfName => "CIRCLE";
        internal override bool IsClosed => true;
        /// <summary>
        /// The 64-gon falls a little short of the circle. Its area is 32·r²·sin(π/32) ≈ 3.1365·r²
        /// against π·r² ≈ 3.1416·r², and its length is about 6.2807·r against 6.2832·r.
        /// </summary>
        internal override List<Point3d> Vertices =>
            Enumerable.Range(0, 64).Select(i => new Point3d(Center.X + Radius * Math.Cos(i * Math.PI / 32), Center.Y + Radius * Math.Sin(i * Math.PI / 32), Center.Z)).ToList();
        internal override void Move(Vector3d v) => Center += v;
        /// <summary>
        /// Splitting a circle throws here. The CAD program returns arcs.
        /// </summary>
        internal override Curve MakePiece(List<Point3d> points, List<double> bulges) => throw new Exception(ErrorStatus.NotApplicable);
    }

    /// <summary>Single-line text; its outline is a box as wide as one text height a character.</summary>
    [Serializable]
    public class DBText : Entity
    {
        public string TextString { get; set; } = "";
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public double Height { get; set; }
        public double WidthFactor { get; set; } = 1;
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        public ObjectId TextStyleId { get; set; }
        internal override string DxfName => "TEXT";

        internal override IEnumerable<Chain> Chains()
        {
            double w = Height * WidthFactor * TextString.Length, h = Height;
            bool aligned = HorizontalMode != TextHorizontalMode.TextLeft || VerticalMode != TextVerticalMode.TextBase;
            Point3d at = aligned ? AlignmentPoint : Position;
            double x = at.X - (HorizontalMode == TextHorizontalMode.TextCenter ? w / 2 : HorizontalMode == TextHorizontalMode.TextRight ? w : 0);
            double y = at.Y - (VerticalMode == TextVerticalMode.TextTop ? h : VerticalMode == TextVerticalMode.TextVerticalMid ? h / 2 : 0);
            yield return new Chain(new[] { new Point3d(x, y, at.Z), new Point3d(x + w, y, at.Z), new Point3d(x + w, y + h, at.Z), new Point3d(x, y + h, at.Z) }, true);
        }

        internal override void Move(Vector3d v) { Position += v; AlignmentPoint += v; }
    }

    [Serializable]
    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord) { Position = position; BlockTableRecord = blockTableRecord; }
        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; }
        public string Name => Definition.Name;
        BlockTableRecord Definition => (BlockTableRecord)Transaction.Open(BlockTableRecord, OpenMode.ForRead, true);
        Vector3d Offset => Position - Definition.Origin;
        internal override string DxfName => "INSERT";

        /// <summary>Copies of the block's entities, moved from the block's origin to the insertion point.</summary>
        public void Explode(DBObjectCollection entitySet)
        {
            foreach (Entity e in Definition.Entities)
            {
                var copy = (Entity)e.Copy();
                copy.Move(Offset);
                entitySet.Add(copy);
            }
        }

        /// <summary>The block's outlines at the insertion point, or the point itself for an empty block.</summary>
        internal override IEnumerable<Chain> Chains()
        {
            var chains = Definition.Entities.SelectMany(e => e.Chains()).Select(c => new Chain(c.Points.Select(p => p + Offset), c.Closed)).ToList();
            return chains.Count > 0 ? chains : new List<Chain> { new Chain(new[] { Position }, false) };
        }

        internal override void Move(Vector3d v) => Position += v;
    }

    /// <summary>A hatch; the plug-in only reads its pattern name, origin and area.</summary>
    [Serializable]
    public class Hatch : Entity
    {
        /// <summary>
        /// The pattern is always SOLID here and Area always 0. The CAD program gives the hatch's
        /// real pattern and hatched area.
        /// </summary>
        public string PatternName { get; } = "SOLID";
        public Point2d Origin { get; set; }
        public double Area => 0;
        internal override string DxfName => "HATCH";
        /// <summary>
        /// With no outline, a hatch is never picked by any selection here, and its GeometricExtents
        /// throws.
        /// </summary>
        internal override IEnumerable<Chain> Chains() => Enumerable.Empty<Chain>();
        internal override void Move(Vector3d v) => Origin = new Point2d(Origin.X + v.X, Origin.Y + v.Y);
    }

    /// <summary>A 3D face, whose corners the plug-in reads as a sheet frame.</summary>
    [Serializable]
    public class Face : Entity
    {
        Point3d[] corners;

        public Face(Point3d pointer1, Point3d pointer2, Point3d pointer3, Point3d pointer4, bool edge1Visibility, bool edge2Visibility, bool edge3Visibility, bool edge4Visibility)
        {
            corners = new[] { pointer1, pointer2, pointer3, pointer4 };
        }

        internal override string DxfName => "3DFACE";
        internal override IEnumerable<Chain> Chains() { yield return new Chain(corners, true); }
        internal override void CopyParts() => corners = (Point3d[])corners.Clone();
        internal override void Move(Vector3d v) => corners = corners.Select(p => p + v).ToArray();
    }

    [Serializable]
    public class RasterImageDef : DBObject
    {
        public string SourceFileName { get; set; }
        public Vector2d Size { get; private set; }

        /// <summary>Reads the image's size in pixels.</summary>
        public void Load()
        {
            using (var stream = File.OpenRead(SourceFileName))
            using (var image = Image.FromStream(stream))
                Size = new Vector2d(image.Width, image.Height);
        }

        public static ObjectId GetImageDictionary(Database database) => database.store.ImageDictionaryId;

        public static ObjectId CreateImageDictionary(Database database) =>
            database.store.ImageDictionaryId = database.store.Add(new DBDictionary(), ObjectId.Null);
    }

    /// <summary>An image; given its definition it takes the image's pixel size as its own.</summary>
    [Serializable]
    public class RasterImage : Entity
    {
        ObjectId imageDefId;

        public ObjectId ImageDefId
        {
            get => imageDefId;
            set
            {
                imageDefId = value;
                Vector2d size = ((RasterImageDef)Transaction.Open(value, OpenMode.ForRead, false)).Size;
                Orientation = new CoordinateSystem3d(Point3d.Origin, new Vector3d(size.X, 0, 0), new Vector3d(0, size.Y, 0));
            }
        }

        public CoordinateSystem3d Orientation { get; set; } = new CoordinateSystem3d(Point3d.Origin, new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
        public void AssociateRasterDef(RasterImageDef imageDef) { }
        internal override string DxfName => "IMAGE";

        internal override IEnumerable<Chain> Chains()
        {
            Point3d o = Orientation.Origin;
            yield return new Chain(new[] { o, o + Orientation.Xaxis, o + Orientation.Xaxis + Orientation.Yaxis, o + Orientation.Yaxis }, true);
        }

        internal override void Move(Vector3d v) => Orientation = new CoordinateSystem3d(Orientation.Origin + v, Orientation.Xaxis, Orientation.Yaxis);
    }
}
