/*
 * Tests for the joining, rounding, intersection-marking and cutting commands. Each test builds a
 * drawing through TestKit, runs a command or a form's button, and reads model space back. What it
 * reads includes joined vertices and bulges, rounded elevations, marker circles, and the layers,
 * colours, ends and bulges of cut pieces. ConnForm runs the shared Conn form for the self- and
 * mutual-intersection checks and snapshots polylines, so the tests can show those checks leave
 * geometry unchanged. PlanOf drops Z so that points compare in plan.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;
using Xunit;
using static MireBex.Tests.TestKit;

namespace MireBex.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void PiecesMeetingEitherEndOfTheChainBecomeOne()
        {
            NewDrawing("8110");
            var middle = Add(new Polyline { Elevation = 70 }, "8110"); // selected first; bulged
            // A bulge of 0.5 on the first vertex makes the 10→20 segment an arc, which the joined
            // polyline must keep.
            middle.AddVertexAt(0, new Point2d(10, 0), 0.5, 0, 0);
            middle.AddVertexAt(1, new Point2d(20, 0), 0, 0, 0);
            // This piece ends at (10,0), the middle piece's start, so it joins before the chain.
            // The next piece starts at (20,0), the middle piece's end, so it joins after.
            Contour("8110", 70, 0, 5, 10, 0);
            Contour("8110", 70, 20, 0, 30, 0);

            string output = Console(() => new Connect().joinplline());

            var pl = Assert.IsType<Polyline>(Assert.Single(ModelSpace()));
            var pts = Enumerable.Range(0, pl.NumberOfVertices).Select(pl.GetPoint2dAt).ToList();
            double sign = pts[0] == new Point2d(0, 5) ? 1 : -1; // either direction is right
            if (sign < 0) pts.Reverse();
            Assert.Equal(new[] { new Point2d(0, 5), new Point2d(10, 0), new Point2d(20, 0), new Point2d(30, 0) }, pts);
            // Reversing a polyline negates its bulges. The bulge on the arc, now at vertex 1, is
            // therefore expected to carry the same sign as the direction.
            Assert.Equal(0.5 * sign, pl.GetBulgeAt(1));
            Assert.Equal(("8110", 70.0), (pl.Layer, pl.Elevation));
            Assert.Contains("已将3条多段线连接为一条", output);
        }

        [Fact]
        public void ASinglePolylineIsLeftAsItIs()
        {
            NewDrawing("8110");
            // With a single polyline the command is expected to alert and leave the very same
            // entity in place.
            var only = Contour("8110", 100, 0, 0, 10, 0);

            string output = Console(() => new Connect().joinplline());

            Assert.Contains("请至少选择两条多段线", output);
            Assert.Same(only, Assert.Single(ModelSpace()));
        }
    }

    public class EleRdTests
    {
        [Fact]
        public void ContoursOnTheCheckedLayerAreRoundedToWholeMetres()
        {
            NewDrawing("8110", "8120");
            // 12.4, 12.6 and 12.5 sit on the checked 8110 layer, and 7.3 on the unchecked 8120.
            // 12.5 is expected to become 13, not the even 12 that Math.Round gives by default.
            Polyline[] lines = { Contour("8110", 12.4, 0, 0, 10, 0), Contour("8110", 12.6, 0, 1, 10, 1),
                                 Contour("8110", 12.5, 0, 2, 10, 2), Contour("8120", 7.3, 0, 3, 10, 3) };
            var form = Open(new EleRd());
            var list = Get<CheckedListBox>(form, "checkedListBox_dgxtc");
            list.SetItemChecked(list.Items.IndexOf("8110"), true);

            string output = Console(() => Click(form, "butn_ok_Click"));

            Assert.Equal(new[] { 12.0, 13.0, 13.0, 7.3 }, lines.Select(l => l.Elevation));
            Assert.Contains("共有3条等高线高程取整", output);
        }

        [Fact]
        public void OkWithNoLayerCheckedWarnsAndChangesNothing()
        {
            NewDrawing("8110");
            var line = Contour("8110", 12.4, 0, 0, 10, 0);
            var form = Open(new EleRd());

            // With no layer checked, the click is expected to show one warning dialog, keep 12.4
            // and leave the form open.
            var texts = Dialogs(() => Click(form, "butn_ok_Click"));

            Assert.Equal(new[] { "请选择等高线图层！" }, texts);
            Assert.Equal(12.4, line.Elevation);
            Assert.True(form.Visible);
        }
    }

    /// <summary>Runs the Conn form as its command does (Flag set, scale 1:1000), and reads the polylines back.</summary>
    static class ConnForm
    {
        /// <summary>
        /// Returns the vertex lists of every polyline, ordered by first vertex. A snapshot taken
        /// before a run then equals one taken after whenever no polyline changed.
        /// </summary>
        public static Point3d[][] Lines() => ModelSpace().OfType<Polyline>()
            .Select(p => Enumerable.Range(0, p.NumberOfVertices).Select(p.GetPoint3dAt).ToArray())
            .OrderBy(v => v[0].X).ThenBy(v => v[0].Y).ToArray();

        /// <summary>
        /// Sets the flag before opening the form, picks scale item 1, and returns what the click
        /// prints.
        /// </summary>
        public static string Run(string flag)
        {
            MainClass.Flag = flag;
            var form = Open(new Conn());
            Set(form, "comboBox_blc", 1);   // 1:1000, r = 4
            return Console(() => Click(form, "btn_OK_Click"));
        }
    }

    public class SelfIntersectTests
    {
        [Fact]
        public void OneSelfCrossingIsCircled()
        {
            NewDrawing("8110", "8120");
            // The vertices are (0,0), (10,0), (10,10) and (5,-5). The last segment runs x = 10 −
            // 5t, y = 10 − 15t and meets y = 0 at t = 2/3, where x = 20/3, on the first segment.
            Contour("8110", 100, 0, 0, 10, 0, 10, 10, 5, -5);
            var before = ConnForm.Lines();

            string output = ConnForm.Run("SelfIntersect");

            var circle = Assert.Single(ModelSpace().OfType<Circle>());
            Assert.Equal(("线自相交点", 4.0), (circle.Layer, circle.Radius));
            Assert.True(circle.Center.Plan() == new Point2d(20 / 3.0, 0), circle.Center.ToString());
            Assert.Contains("有1个交点", output);
            // The check only marks: the polylines are unchanged and no block is inserted.
            Assert.Equal(before, ConnForm.Lines());
            Assert.Empty(ModelSpace().OfType<BlockReference>());
        }

        [Fact]
        public void AnArcSegmentIsTestedToo()
        {
            NewDrawing("8110", "8120");
            // A fifth vertex (0,-10) with bulge 0.2 on segment 3 adds an arc below y = 0 that does
            // not cross the other segments. The single crossing from the previous test is still
            // the only one expected.
            Contour("8110", 100, 0, 0, 10, 0, 10, 10, 5, -5, 0, -10).SetBulgeAt(3, 0.2);

            string output = ConnForm.Run("SelfIntersect");

            var circle = Assert.Single(ModelSpace().OfType<Circle>());
            Assert.True(circle.Center.Plan() == new Point2d(20 / 3.0, 0), circle.Center.ToString());
            Assert.Contains("有1个交点", output);
        }

        [Fact]
        public void OkWithoutAScaleAlertsAndMarksNothing()
        {
            NewDrawing("8110", "8120");
            Contour("8110", 100, 0, 0, 10, 0, 10, 10, 5, -5);
            MainClass.Flag = "SelfIntersect";
            // No scale is chosen, so the click is expected to alert, draw no circle and keep the
            // form open.
            var form = Open(new Conn());

            string output = Console(() => Click(form, "btn_OK_Click"));

            Assert.Contains("请选择比例尺", output);
            Assert.Empty(ModelSpace().OfType<Circle>());
            Assert.True(form.Visible);
        }
    }

    public class EachIntersectTests
    {
        [Fact]
        public void ACrossingOfTwoContoursIsCircled()
        {
            NewDrawing("8110", "8120");
            // The 8120 contour first: Inters shifts everything by its start point and back.
            Contour("8120", 105, 10, -5, 10, 5);
            // A horizontal 8110 contour at y=0 crosses the vertical 8120 one at (10,0), where the
            // circle is expected.
            Contour("8110", 100, 0, 0, 20, 0);
            var before = ConnForm.Lines();

            string output = ConnForm.Run("EachIntersect");

            var circle = Assert.Single(ModelSpace().OfType<Circle>());
            Assert.Equal(("线相交点", 4.0), (circle.Layer, circle.Radius));
            Assert.True(circle.Center.Plan() == new Point2d(10, 0), circle.Center.ToString());
            Assert.Contains("有1个交点", output);
            Assert.Equal(before, ConnForm.Lines());
            Assert.Empty(ModelSpace().OfType<BlockReference>());
        }
    }

    public class CutdgxTests
    {
        /// <summary>Index contours at 10 (y=0) and 15 (y=50, down to y=2 from x 400 to 600) and the
        /// intermediate contour C made by makeC, cut through the form at 1:200, 8110, 8120,
        /// distance 5, ignored length 50, height difference 5.</summary>
        static void Cut(Func<Point3d[], Curve> makeC)
        {
            NewDrawing("8110", "8120");
            // Elevation 10 along y=0, with a vertex every 100 units from x=0 to x=1000.
            Contour("8120", 10, Enumerable.Range(0, 11).SelectMany(i => new double[] { 100 * i, 0 }).ToArray());
            Contour("8120", 15, 0, 50, 300, 50, 400, 2, 500, 2, 600, 2, 700, 50, 1000, 50);
            // C runs at y=25 and dips to y=1 between x=400 and x=600, where the two index contours
            // are only 2 apart.
            makeC(new[] { P(0, 25), P(300, 25), P(400, 1), P(600, 1), P(700, 25), P(1000, 25) });
            // The index contours are only read, so they may be locked.
            Lock("8120");
            var form = Open(new CutCountL());
            Set(form, "dgxCJ_blc_co", 0);     // 1:200; 8110 and 8120 come preselected
            Set(form, "dgxCJ_cjjl_te", "5");  // 裁剪距离
            Set(form, "dgxCJ_hlcd_te", "50"); // 可忽略的裁剪长度
            Set(form, "dgxCJ_gcc_te", "5");   // 两计曲线间高程差
            Console(() => Click(form, "OK_Click"));
        }

        static Point3d P(double x, double y) => new Point3d(x, y, 0);

        /// <summary>
        /// Returns every curve not on 8120 as its layer, a red flag (red 255, green 0), and its
        /// start and end in plan, ordered by start x.
        /// </summary>
        static (string, bool, Point2d, Point2d)[] PiecesOfC() => ModelSpace().OfType<Curve>()
            .Where(c => c.Layer != "8120")
            .Select(c => (c.Layer, c.Color.Red == 255 && c.Color.Green == 0, c.StartPoint.Plan(), c.EndPoint.Plan()))
            .OrderBy(t => t.Item3.X).ToArray();

        /// <summary>
        /// C is split at x=400 and x=600. The outer pieces stay on 8110, and the stretch between
        /// the crowded index contours goes to CJSQX in red.
        /// </summary>
        static readonly (string, bool, Point2d, Point2d)[] Expected =
        {
            ("8110", false, new Point2d(0, 25), new Point2d(400, 1)),
            ("CJSQX", true, new Point2d(400, 1), new Point2d(600, 1)),
            ("8110", false, new Point2d(600, 1), new Point2d(1000, 25)),
        };

        [Fact]
        public void TheIntermediateContourIsCutBetweenCrowdedIndexContours()
        {
            Cut(pts => Contour("8110", 12, pts.SelectMany(p => new[] { p.X, p.Y }).ToArray()));

            Assert.Equal(Expected, PiecesOfC());
            Assert.All(ModelSpace().OfType<Polyline>().Where(p => p.Layer != "8120"), p => Assert.Equal(12, p.Elevation));
        }

        [Fact]
        public void NonNumericTextAlertsAndCutsNothing()
        {
            NewDrawing("8110", "8120");
            var c = Contour("8110", 12, 0, 25, 1000, 25);
            var form = Open(new CutCountL());
            Set(form, "dgxCJ_blc_co", 0);
            Set(form, "dgxCJ_cjjl_te", "5");
            // "5 0" is not a number, so the click is expected to alert, keep the form open and
            // leave C whole.
            Set(form, "dgxCJ_hlcd_te", "5 0");
            Set(form, "dgxCJ_gcc_te", "5");

            string output = Console(() => Click(form, "OK_Click"));

            Assert.Contains("须为数字", output);
            Assert.True(form.Visible);
            Assert.Same(c, Assert.Single(ModelSpace()));
        }

        [Fact]
        public void APolyline2dContourKeepsItsEndPieces()
        {
            // The same C as a Polyline2d at elevation 12 must yield the same three pieces, its end
            // pieces included.
            Cut(pts => Add(new Polyline2d(Poly2dType.SimplePoly, new Point3dCollection(pts), 12, false, 0, 0, null), "8110"));

            Assert.Equal(Expected, PiecesOfC());
            Assert.All(ModelSpace().OfType<Polyline2d>(), p => Assert.Equal(12, p.Elevation));
        }
    }

    public class DgxthrorvrdTests
    {
        /// <summary>Cuts the 8110 contours at the closed rectangle on ROAD through the form; the pieces in order.</summary>
        static Polyline[] Cut(double x0, double y0, double x1, double y1)
        {
            // A closed rectangle on ROAD at elevation 0, with corners (x0,y0) and (x1,y1).
            Contour("ROAD", 0, x0, y0, x1, y0, x1, y1, x0, y1).Closed = true;
            // Only read, so it may be locked.
            Lock("ROAD");
            var form = Open(new Dgxthrorvrd_Form());
            var dgx = Get<CheckedListBox>(form, "checkedListBox_dgx");
            var rvrd = Get<CheckedListBox>(form, "checkedListBox_rvrd");
            dgx.SetItemChecked(dgx.Items.IndexOf("8110"), true);
            rvrd.SetItemChecked(rvrd.Items.IndexOf("ROAD"), true);

            Click(form, "button_OK_Click");

            // Returns every polyline except the road, in model-space order.
            return ModelSpace().OfType<Polyline>().Where(p => p.Layer != "ROAD").ToArray();
        }

        [Fact]
        public void AContourCrossingARoadIsCutInThreeAndTheMiddleDeleted()
        {
            NewDrawing("8110", "ROAD");
            Contour("8110", 12, 0, 50, 100, 50);

            // The line at y=50 enters the road at x=40 and leaves at x=60. The middle piece goes
            // to 已删除 and keeps elevation 12.
            var pieces = Cut(40, 40, 60, 60)
                .Select(p => (p.Layer, p.Elevation, p.StartPoint.Plan(), p.EndPoint.Plan())).OrderBy(t => t.Item3.X);
            Assert.Equal(new[] { ("8110", 12.0, new Point2d(0, 50), new Point2d(40, 50)),
                                 ("已删除", 12.0, new Point2d(40, 50), new Point2d(60, 50)),
                                 ("8110", 12.0, new Point2d(60, 50), new Point2d(100, 50)) }, pieces);
        }

        [Fact]
        public void ClosedAndArcContoursKeepTheirWholeShape()
        {
            NewDrawing("8110", "ROAD");
            Contour("8110", 12, 0, 0, 100, 0, 100, 100, 0, 100).Closed = true;
            var pieces = Cut(40, -10, 60, 110);   // a road across the ring: 5 pieces, the closing side kept
            // The ring is 400 long, and the pieces must add up to that length to 6 places. The
            // pieces are (0,0)–(40,0), the deleted (40,0)–(60,0), (60,0) round to (60,100), the
            // deleted stretch to (40,100), and (40,100) back along the closing side to (0,0).
            Assert.Equal(400, pieces.Sum(p => p.Length), 6);
            Assert.Equal(new[] { 20.0, 20 }, pieces.Where(p => p.Layer == "已删除").Select(p => p.Length));

            NewDrawing("8110", "ROAD");
            Contour("8110", 12, 0, 50, 100, 50).SetBulgeAt(0, 1);   // a half circle, cut at 0.4 and 0.6
            pieces = Cut(40, 40, 60, 60);
            // A bulge is tan(θ/4), and θ = π for the half circle. The expected bulges tan(0.1π),
            // tan(0.05π) and tan(0.1π) therefore mean pieces sweeping 0.4, 0.2 and 0.4 of the arc.
            // Rounding to 9 places absorbs floating-point error.
            Assert.Equal(new[] { 0.1, 0.05, 0.1 }.Select(a => Math.Round(Math.Tan(a * Math.PI), 9)),
                         pieces.OrderBy(p => p.StartPoint.X).Select(p => Math.Round(p.GetBulgeAt(0), 9)));
        }
    }

    static class PlanOf
    {
        /// <summary>
        /// Drops Z so that points compare in plan.
        /// </summary>
        public static Point2d Plan(this Point3d p) => new Point2d(p.X, p.Y);
    }
}
