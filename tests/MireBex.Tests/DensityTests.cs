/*
 * Drives the density-check forms and the spot-height delete form through TestKit. Each test builds
 * a new active drawing of grid cells and points, and fills the form's private controls. It then
 * runs the OK handler and reads back the layers of the entities it kept references to. A checked
 * cell or point either moves to a named marker layer or keeps its layer, and a failed check gives
 * an alert and changes nothing. Each Drawing() call opens a fresh drawing, so a test that calls it
 * twice checks the second run against untouched cells.
 */
using System.Linq;
using System.Windows.Forms;
using GrxCAD.DatabaseServices;
using Xunit;
using static MireBex.Tests.TestKit;

namespace MireBex.Tests
{
    static class Grid
    {
        /// <summary>A closed square grid cell on the layer.</summary>
        public static Polyline Cell(string layer, double x0, double y0, double x1, double y1)
        {
            // The cell has four corners at elevation 0, and closing it adds the edge back to
            // (x0,y0). Density in these tests reads as point count over cell area: 2 points in a
            // 100 by 100 cell give 2/10000 = 0.0002.
            Polyline cell = Contour(layer, 0, x0, y0, x1, y0, x1, y1, x0, y1);
            cell.Closed = true;
            return cell;
        }
    }

    public class PtDenckTests
    {
        // Cells (0,0)-(100,100) with two spot heights and (100,0)-(200,100) with five, each labelled
        // beside it on 8300: only the spot heights count, or the first cell is above 0.0003 too.
        static Polyline[] Drawing()
        {
            NewDrawing("8121", "8300", "GW");
            Polyline[] cells = { Grid.Cell("GW", 0, 0, 100, 100), Grid.Cell("GW", 100, 0, 200, 100) };
            // Points at 30 and 70 fall in the first cell and 110 to 190 in the second. Each label
            // sits 1 unit to the right, so it lands in the same cell as its point.
            foreach (double x in new[] { 30.0, 70, 110, 130, 150, 170, 190 })
            {
                SpotHeight("8300", x, 50, 11);
                Text("8300", "11", x + 1, 50);
            }
            return cells;
        }

        /// <summary>
        /// EleptDensity is passed where a DgxAnno is expected, so it derives from DgxAnno.
        /// TestKit.Click searches the runtime type, and reflection does not return a base class's
        /// private methods, so the button is clicked instead.
        /// </summary>
        static void Run(DgxAnno form, bool below, bool above)
        {
            Open(form);
            Set(form, "comboBox_ptLayer", "8300");
            Set(form, "comboBox_gw", "GW");
            Set(form, "textBox_density", "0.0003");
            Set(form, "checkBox_below", below);
            Set(form, "checkBox_upon", above);
            Get<Button>(form, "button_ok").PerformClick(); // the handler is DgxAnno's, private to it
        }

        [Fact]
        public void CellsBelowTheSpotHeightDensityChangeLayer()
        {
            Polyline[] cells = Drawing();
            // Only spot heights count here: 0.0002 is below 0.0003, so the first cell moves; the
            // second, at 5/10000 = 0.0005, does not.
            Run(new EleptDensity(), true, false);
            Assert.Equal(new[] { "小于密度", "GW" }, cells.Select(c => c.Layer));

            // DgxAnnDenck run next counts everything on the layer again
            cells = Drawing();
            // Labels count too, so the first cell has 4 points, 0.0004, which is not below 0.0003,
            // and no cell moves.
            Run(new DgxAnno(), true, false);
            Assert.Equal(new[] { "GW", "GW" }, cells.Select(c => c.Layer));
        }

        [Fact]
        public void FormHasItsOwnTitleAndPreselects8300()
        {
            Drawing();
            // The subclass's own title and the preselected 8300 are in place after Load, which
            // Open raises through Show; using disposes the form.
            using (DgxAnno form = Open(new EleptDensity()))
            {
                Assert.Equal("高程点密度检查", form.Text);
                Assert.Equal("8300", Get<ComboBox>(form, "comboBox_ptLayer").Text);
            }
        }
    }

    public class DgxAnnDenckTests
    {
        // Cell A (0,0)-(100,100) with one label on 8121, cell B (100,0)-(200,100) with five.
        static Polyline[] Drawing()
        {
            NewDrawing("8121", "GW");
            Polyline[] cells = { Grid.Cell("GW", 0, 0, 100, 100), Grid.Cell("GW", 100, 0, 200, 100) };
            Text("8121", "10", 50, 50);
            // Labels at x 110, 130, 150, 170 and 190 give cell B 0.0005, while cell A's one label
            // gives 0.0001; the default 0.0003 lies between them.
            for (int i = 0; i < 5; i++) Text("8121", "15", 110 + 20 * i, 50);
            return cells;
        }

        /// <summary>
        /// comboBox_ptLayer is left as Load set it; only the cell layer, threshold and direction
        /// boxes are filled.
        /// </summary>
        static DgxAnno Filled(bool below, bool above, string density = "0.0003")
        {
            DgxAnno form = Open(new DgxAnno());
            Set(form, "comboBox_gw", "GW");
            Set(form, "textBox_density", density);
            Set(form, "checkBox_below", below);
            Set(form, "checkBox_upon", above);
            return form;
        }

        [Fact]
        public void CellsBelowOrAboveTheLabelDensityChangeLayer()
        {
            Polyline[] cells = Drawing();
            Click(Filled(true, false), "button_ok_Click");
            Assert.Equal(new[] { "小于密度", "GW" }, cells.Select(c => c.Layer));

            cells = Drawing();
            Click(Filled(false, true), "button_ok_Click");
            Assert.Equal(new[] { "GW", "大于密度" }, cells.Select(c => c.Layer));
        }

        [Fact]
        public void CellExactlyAtTheDensityKeepsItsLayerAndOneWithoutLabelsIsMarked()
        {
            Polyline[] cells = Drawing();
            Polyline empty = Grid.Cell("GW", 200, 0, 300, 100); // density 0 is below 0.0001
            // At 0.0001 with both boxes ticked, A equals the density and stays, while B (0.0005)
            // and the empty cell (0) both go to one marker layer instead of the below or above
            // layers.
            Click(Filled(true, true, "0.0001"), "button_ok_Click");
            Assert.Equal(new[] { "GW", "不等于密度", "不等于密度" }, cells.Append(empty).Select(c => c.Layer));
        }

        [Fact]
        public void NoBoxTickedOrADensityThatIsNoNumberAlertsAndChangesNothing()
        {
            Polyline[] cells = Drawing();
            DgxAnno form = Filled(false, false);
            // Dialogs returns each modal message in order, so exactly one alert shows that the
            // handler stops at the first failed check.
            Assert.Equal(new[] { "请选择“大于密度”/“小于密度”！" }, Dialogs(() => Click(form, "button_ok_Click")));
            Set(form, "checkBox_below", true);
            Set(form, "textBox_density", "abc");
            Assert.Equal(new[] { "密度必须为数字！" }, Dialogs(() => Click(form, "button_ok_Click")));
            Assert.Equal(new[] { "GW", "GW" }, cells.Select(c => c.Layer));
            // An alert leaves the form open, so the test closes it itself.
            Assert.True(form.Visible);
            form.Close();
        }
    }

    public class DeleteptTests
    {
        static (BlockReference[] points, DBText[] labels) Drawing()
        {
            NewDrawing("3103", "8300");
            // The outline is a 10 by 10 cell: the point at (5,5) and its label at 5.5 fall inside,
            // and those at 50 fall outside.
            Grid.Cell("3103", 0, 0, 10, 10);
            BlockReference[] points = { SpotHeight("8300", 5, 5, 10.2), SpotHeight("8300", 50, 50, 11.3) };
            DBText[] labels = { Text("8300", "10.2", 5.5, 5), Text("8300", "11.3", 50.5, 50) };
            return (points, labels);
        }

        [Fact]
        public void SpotHeightsInsideTheOutlineAndTheirLabelsMoveToDeleted()
        {
            var (points, labels) = Drawing();
            // the outline's layer is locked: it is only read
            Lock("3103");
            var form = Open(new DeleteElept());
            Set(form, "comboBox_blc", 1); // 1:1000
            var layers = Get<CheckedListBox>(form, "checkedListBox_ly");
            layers.SetItemChecked(layers.Items.IndexOf("3103"), true);

            string output = Console(() => Click(form, "button_ok_Click"));

            Assert.Contains("删除完成", output);
            Assert.Equal(new[] { "已删除", "8300" }, points.Select(p => p.Layer));
            Assert.Equal(new[] { "已删除", "8300" }, labels.Select(t => t.Layer));
        }

        [Fact]
        public void NoOutlineLayerTickedAlertsAndMovesNothing()
        {
            var (points, labels) = Drawing();
            var form = Open(new DeleteElept());
            Set(form, "comboBox_blc", 1);

            Assert.Equal(new[] { "请至少选择一个图层！" }, Dialogs(() => Click(form, "button_ok_Click")));
            // The cast to Entity lets points and labels join in one sequence.
            Assert.All(points.Cast<Entity>().Concat(labels), e => Assert.Equal("8300", e.Layer));
            form.Close();
        }
    }
}
