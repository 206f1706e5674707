/*
 * Drives the contour and spot-height check forms through TestKit. Most tests build a drawing of
 * contours, spot-height blocks and labels, set the form's controls by name, click its button, and
 * read back the console output, layers, colours, elevations and marker circles. The PL tests cover
 * points that contradict the surrounding contours or lie on one. FeaatureOverlap covers the
 * framing of overlapped symbols, PtCheck points whose height or label is wrong, and Hierarchy and
 * Dgxsb the sorting of contours into index and intermediate layers. CLfix covers filling contour
 * heights across a helper line, and the cases with missing or bad input check that nothing
 * changes.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GrxCAD.Colors;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;
using Xunit;
using static MireBex.Tests.TestKit;

namespace MireBex.Tests
{
    public class PLErrorTests
    {
        /// <summary>
        /// Three straight contours rise 10, 15 and 20 from y=0 to y=40. A point between y=0 and
        /// y=20 should therefore lie between heights 10 and 15, and one between y=20 and y=40
        /// between 15 and 20.
        /// </summary>
        static void Drawing()
        {
            NewDrawing("8110", "8120", "8300");
            Contour("8110", 10, 0, 0, 200, 0);
            Contour("8120", 15, 0, 20, 200, 20);
            Contour("8110", 20, 0, 40, 200, 40);
        }

        [Fact]
        public void ContradictingSpotHeightIsMovedAndCircledAndUnrecognisedOneCircledApart()
        {
            Drawing();
            // Height 12.5 at y=10 fits between the 10 and 15 contours, so this point is expected
            // to stay on 8300.
            var pass = SpotHeight("8300", 100, 10, 12.5);
            // Height 12 at y=30 lies between the 15 and 20 contours, which is a contradiction. It
            // and its numeric label are expected to move to 点线矛盾高程点图层 and get a circle.
            var error = SpotHeight("8300", 100, 30, 12);
            // This point is far from every contour, so it is counted as unrecognised. It keeps its
            // layer but gets a circle on 无法识别.
            var unknown = SpotHeight("8300", 500, 500, 50);
            var label = Text("8300", "12.00", 101, 29);
            // This non-numeric text sits beside the wrong point and is expected to stay on 8300,
            // so only a label that reads as a height follows its point.
            var note = Text("8300", "陡坎", 102, 31);
            // The flag picks which check the shared PLError_Overlay form runs. It is set before
            // the form is opened, as the overlap test does with PLOverlap.
            MainClass.Flag = "PLError";
            var form = Open(new PLError_Overlay());
            Set(form, "comboBox_blc", "1:1000");

            string output = Console(() => Click(form, "btn_OK_Click"));

            Assert.Contains("检测到错误高程点1", output);
            Assert.Contains("检测到无法识别点1", output);
            Assert.Equal(new[] { "8300", "点线矛盾高程点图层", "8300", "点线矛盾高程点图层", "8300" }, new Entity[] { pass, error, unknown, label, note }.Select(e => e.Layer));
            var circles = ModelSpace().OfType<Circle>().Select(c => (c.Layer, c.Center.X, c.Center.Y, c.Radius));
            // Both circles have radius 4 at 1:1000 and are centred on the points' positions.
            Assert.Equal(new[] { ("点线矛盾标记图层", 100.0, 30.0, 4.0), ("无法识别", 500.0, 500.0, 4.0) }, circles);
        }

        [Fact]
        public void AWidenedSearchForOnePointDoesNotWidenTheNextOnes()
        {
            Drawing();
            Contour("8110", 10, 1000, 0, 1200, 0);
            Contour("8120", 15, 1000, 20, 1200, 20);
            Contour("8110", 10, 1000, 40, 1200, 40);
            // Only contours below, found by the third, widened step of the neighbour search.
            var above = SpotHeight("8300", 100, 60, 23);
            // Height 12 lies between the 10 and 15 contours, with a second 10 contour 30 units
            // further up. The test expects this point to pass under the normal search, not under
            // one left widened by the point above, which could reach that contour too.
            var ridge = SpotHeight("8300", 1100, 10, 12);
            MainClass.Flag = "PLError";
            var form = Open(new PLError_Overlay());
            Set(form, "comboBox_blc", "1:1000");

            string output = Console(() => Click(form, "btn_OK_Click"));

            Assert.Contains("检测到错误高程点0", output);
            Assert.Equal(new[] { "8300", "8300" }, new[] { above, ridge }.Select(e => e.Layer));
        }

        [Fact]
        public void OkWithoutScaleAlertsAndChangesNothing()
        {
            Drawing();
            var error = SpotHeight("8300", 100, 30, 12);
            MainClass.Flag = "PLError";
            // No scale is chosen. The click is expected to print an alert, leave the contradicting
            // point on 8300, draw no circle and keep the form open.
            var form = Open(new PLError_Overlay());

            string output = Console(() => Click(form, "btn_OK_Click"));

            Assert.Contains("请选择比例尺", output);
            Assert.Equal("8300", error.Layer);
            Assert.Empty(ModelSpace().OfType<Circle>());
            Assert.True(form.Visible);
        }
    }

    public class PLOverlapTests
    {
        [Fact]
        public void PointsOnOrNearAContourOfAnotherHeightAreMovedAndCircled()
        {
            NewDrawing("8110", "8120", "8300");
            Contour("8110", 10, 0, 0, 200, 0);
            Contour("8120", 15, 0, 20, 200, 20);
            // This contour runs along y = x + 40, so the point (10.1, 50.1) with height 20 lies on
            // a contour of its own height.
            Contour("8110", 20, 0, 40, 100, 140);
            // The expected outcomes are these. The point exactly on the 10 contour with height 10
            // stays. The point 0.1 above that contour with height 10 moves, as does the one on it
            // with height 12. The point 5 away with height 11 stays, and the diagonal one stays.
            BlockReference[] points = { SpotHeight("8300", 50, 0, 10), SpotHeight("8300", 60, 0.1, 10),
                                        SpotHeight("8300", 70, 0, 12), SpotHeight("8300", 80, 5, 11), SpotHeight("8300", 10.1, 50.1, 20) };
            // Each label sits one unit right of its point and is expected to move with it, so the
            // same layer list is asserted for points and labels.
            DBText[] labels = { Text("8300", "10.00", 51, 0), Text("8300", "10.00", 61, 0.1),
                                Text("8300", "12.00", 71, 0), Text("8300", "11.00", 81, 5), Text("8300", "20.00", 11.1, 50.1) };
            MainClass.Flag = "PLOverlap";
            var form = Open(new PLError_Overlay());
            Set(form, "comboBox_blc", "1:1000");

            string output = Console(() => Click(form, "btn_OK_Click"));

            Assert.Contains("检测到压线高程点2", output);
            var moved = new[] { "8300", "点线重叠高程点", "点线重叠高程点", "8300", "8300" };
            Assert.Equal(moved, points.Select(p => p.Layer));
            Assert.Equal(moved, labels.Select(t => t.Layer));
            var circles = ModelSpace().OfType<Circle>().Select(c => (c.Layer, c.Center.X, c.Center.Y, c.Radius));
            Assert.Equal(new[] { ("点线重叠标记符号", 60.0, 0.1, 4.0), ("点线重叠标记符号", 70.0, 0.0, 4.0) }, circles);
        }
    }

    public class FeaatureOverlapTests
    {
        [Fact]
        public void OverlappedSymbolGetsAFrameOnTheOverlapLayer()
        {
            NewDrawing("3000", "9000");
            // A gc120 symbol on 9000 has a house text one unit above it on 3000; this is the
            // overlap the test expects to be found.
            var symbol = SpotHeight("9000", 100, 100, 45.3, "gc120");
            Text("3000", "房", 100, 101);
            // the house's layer is locked: it is only read
            Lock("3000");
            var form = Open(new Scale());
            Set(form, "combox_scalesel", "1:1000");

            string output = Console(() => Click(form, "btn_ok_Click"));

            Assert.Contains("检测到重叠地物:1", output);
            // Exactly one entity, the frame, is expected on 地物重叠.
            var frame = Assert.Single(ModelSpace(), e => e.Layer == "地物重叠");
            Assert.IsType<Polyline2d>(frame);
            Extents3d box = frame.GeometricExtents;
            // The frame is 1 wide and 2.5 tall, starting at y=105, the symbol's new position.
            Assert.Equal((99.5, 105.0, 100.5, 107.5), (box.MinPoint.X, box.MinPoint.Y, box.MaxPoint.X, box.MaxPoint.Y));
            Assert.Equal(new Point3d(100, 105, 45.3), symbol.Position); // gc120 moves up one symbol height
        }

        [Fact]
        public void SymbolWithOnlyItsOwnHeightLabelIsNoOverlap()
        {
            NewDrawing("3000", "9000");
            var symbol = SpotHeight("9000", 100, 100, 45.3, "gc120");
            // A text that reads as the symbol's own height does not count as an overlapping
            // feature, so nothing is framed and the symbol keeps its position.
            Text("3000", "45.3", 100, 101);
            SpotHeight("9000", 200, 100, 1045.3, "gc120"); // its label has no group separator
            Text("3000", "1045.3", 200, 101);
            var form = Open(new Scale());
            Set(form, "combox_scalesel", "1:1000");

            string output = Console(() => Click(form, "btn_ok_Click"));

            Assert.Contains("检测到重叠地物:0", output);
            Assert.DoesNotContain(ModelSpace(), e => e.Layer == "地物重叠");
            Assert.Equal(new Point3d(100, 100, 45.3), symbol.Position);
        }
    }

    public class PtCheckTests
    {
        [Fact]
        public void WrongSpotHeightsAreMovedAndCircled()
        {
            NewDrawing("8300");
            // Heights are 45.3, 45.0, 46.2 and 47.1, with labels 45.3, 45.0 and 46.5 half a unit
            // to the right. 45.3 matches its label and passes. 45.0 is expected to be an error
            // although its label matches, as 45.5 is at 1:500 in the next test. 46.2 disagrees
            // with its label 46.5, and 47.1 has no label at all.
            BlockReference[] points = { SpotHeight("8300", 10, 10, 45.3), SpotHeight("8300", 20, 10, 45.0),
                                        SpotHeight("8300", 30, 10, 46.2), SpotHeight("8300", 40, 10, 47.1) };
            DBText[] labels = { Text("8300", "45.3", 10.5, 10), Text("8300", "45.0", 20.5, 10), Text("8300", "46.5", 30.5, 10) };
            var form = Open(new PtCheck());
            Set(form, "comboBox_blc", "1:1000");

            string output = Console(() => Click(form, "btn_OK_Click"));

            Assert.Contains("共有3处错误", output);
            Assert.Equal(new[] { "8300", "错误高程点", "错误高程点", "错误高程点" }, points.Select(p => p.Layer));
            // Only the three existing labels can move, because the 47.1 point has none.
            Assert.Equal(new[] { "8300", "错误高程点", "错误高程点" }, labels.Select(t => t.Layer));
            var circles = ModelSpace().OfType<Circle>().Select(c => (c.Layer, c.Center.X, c.Center.Y, c.Radius));
            // One radius-4 circle is expected per wrong point, in the order the points were added.
            Assert.Equal(new[] { 20.0, 30.0, 40.0 }.Select(x => ("错误高程点标记", x, 10.0, 4.0)), circles);
        }

        [Fact]
        public void AHalfMetreHeightIsAnErrorAt1To500AndLabelsMatchUnderACommaCulture()
        {
            NewDrawing("8300");
            BlockReference[] points = { SpotHeight("8300", 10, 10, 45.3), SpotHeight("8300", 20, 10, 45.5) };
            Text("8300", "45.3", 10.5, 10);
            Text("8300", "45.5", 20.5, 10);
            var form = Open(new PtCheck());
            // At 1:500 a height of 45.5 is expected to count as an error.
            Set(form, "comboBox_blc", "1:500");
            // The current culture is switched to German, whose decimal separator is a comma. The
            // finally block restores it so that a failing click cannot leave later tests running
            // under that culture.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // the labels keep their '.'
            try { Console(() => Click(form, "btn_OK_Click")); }
            finally { CultureInfo.CurrentCulture = culture; }

            // 45.5 lies on a 0.5 m contour; 45.3 matches its label
            Assert.Equal(new[] { "8300", "错误高程点" }, points.Select(p => p.Layer));
        }
    }

    public class HierarchyTests
    {
        [Fact]
        public void ContoursAreSortedToIndexAndIntermediateLayersByTheInterval()
        {
            NewDrawing("DGX");
            // Contours at 10, 12, 20, 24 and 30 are placed one per row. With interval 2, the
            // expected layers put 10, 20 and 30 on 8120 and 12 and 24 on 8110, so index contours
            // fall on multiples of 10, which is five intervals.
            Polyline[] lines = new[] { 10, 12, 20, 24, 30 }.Select((z, i) => Contour("DGX", z, 0, i, 10, i)).ToArray();
            var form = Open(new Hierak());
            Set(form, "comboBox_CrtLayer", "DGX");
            Set(form, "textBox_Gap", "2");

            Console(() => Click(form, "btn_OK_Click"));

            Assert.Equal(new[] { "8120", "8110", "8120", "8110", "8120" }, lines.Select(l => l.Layer));
        }

        [Fact]
        public void NonIntegerIntervalIsRefusedAndNothingMoves()
        {
            NewDrawing("DGX");
            var line = Contour("DGX", 10, 0, 0, 10, 0);
            var form = Open(new Hierak());
            Set(form, "comboBox_CrtLayer", "DGX");
            // An interval of 2.5 is expected to be refused with an alert, leaving the contour on
            // DGX and the form open.
            Set(form, "textBox_Gap", "2.5");

            string output = Console(() => Click(form, "btn_OK_Click"));

            Assert.Contains("等高距须为整数", output);
            Assert.Equal("DGX", line.Layer);
            Assert.True(form.Visible);
        }
    }

    public class DgxsbTests
    {
        [Fact]
        public void ContoursAreSortedForTheNewInterval()
        {
            NewDrawing("DGX", "DGX2", "DGX3", "图框");
            // A frame line sits on the locked 图框 layer; the click is expected to run without
            // touching it.
            Add(new Line(new Point3d(0, -5, 0), new Point3d(10, -5, 0)), "图框");
            Lock("图框");
            string[] names = { "DGX", "DGX2", "DGX3", "DGX" };
            // Heights 10, 12, 25 and 27.5 go on DGX, DGX2, DGX3 and DGX. DGX appears twice in
            // names, so its list item is checked twice, which changes nothing.
            Polyline[] lines = new[] { 10, 12, 25, 27.5 }.Select((z, i) => Contour(names[i], z, 0, i, 10, i)).ToArray();
            var form = Open(new DGXGeneral());
            var layers = Get<CheckedListBox>(form, "checkedListBox_dgxtc");
            foreach (string name in names) layers.SetItemChecked(layers.Items.IndexOf(name), true);
            Set(form, "comboBox_dgj", "5");

            Console(() => Click(form, "butn_ok_Click"));

            Color white = Color.FromRgb(255, 255, 255), red = Color.FromRgb(255, 0, 0), yellow = Color.FromRgb(255, 255, 0);
            // At interval 5, 25 is an index height and goes to 8120 in yellow. 10 is a multiple of
            // 5 only and goes to 8110 in white. 12 and 27.5 are no multiple of 5, so they go to
            // Delete in red.
            Assert.Equal(new[] { ("8110", white), ("Delete", red), ("8120", yellow), ("Delete", red) }, lines.Select(l => (l.Layer, l.Color)));
        }

        [Fact]
        public void OkWithoutALayerWarnsAndChangesNothing()
        {
            NewDrawing("DGX");
            var line = Contour("DGX", 12, 0, 0, 10, 0);
            var form = Open(new DGXGeneral());
            // No layer is checked, so the click is expected to show one dialog and leave the layer
            // and the ByLayer colour unchanged.
            Set(form, "comboBox_dgj", "5");

            var texts = Dialogs(() => Click(form, "butn_ok_Click"));

            Assert.Equal(new[] { "请选择处理等高线图层！" }, texts);
            Assert.Equal("DGX", line.Layer);
            Assert.True(line.Color.IsByLayer);
        }
    }

    public class CLfixTests
    {
        static Polyline[] Drawing()
        {
            NewDrawing("8110");
            // Five contours sit 10 apart from y=0 to y=40 with heights 100, 0, 0, 0 and 80. The
            // outer two are known; the three inner ones carry 0.
            return new[] { 100, 0, 0, 0, 80 }.Select((z, i) => Contour("8110", z, 0, 10 * i, 100, 10 * i)).ToArray();
        }

        [Fact]
        public void InnerContoursGetSteppedHeightsAndTheHelperLineIsGone()
        {
            Polyline[] lines = Drawing();

            // The input answers with the helper line's two points, from below the first contour to
            // above the last. The inner heights are expected to step evenly from 100 to 80, which
            // is (100 − 80) / 4 = 5 per contour.
            Console(() => new ContourLineFix().Clfix(), "50,-5\n50,45\n");

            Assert.Equal(new[] { 100.0, 95, 90, 85, 80 }, lines.Select(l => l.Elevation));
            Assert.Empty(ModelSpace().OfType<Line>());
        }

        [Fact]
        public void CancelledEndPointOrALineCrossingNoContourChangesNothing()
        {
            Polyline[] lines = Drawing();

            // In the first run an empty second answer cancels. The second run draws a line at
            // x=150, beyond the contours' x range of 0 to 100, so it crosses none of them.
            Console(() => new ContourLineFix().Clfix(), "50,-5\n\n");
            Console(() => new ContourLineFix().Clfix(), "150,-5\n150,45\n");

            Assert.Equal(new[] { 100.0, 0, 0, 0, 80 }, lines.Select(l => l.Elevation));
            // Only the five contours remain, so neither run leaves a helper line behind.
            Assert.Equal(5, ModelSpace().Count);
        }
    }
}
