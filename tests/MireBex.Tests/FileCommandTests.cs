/*
 * Runs the commands that read or write DWG files, mostly in a temporary folder. A test builds
 * source drawings, saves them there and answers the folder or file dialogs through Dialogs. It
 * then calls the handler and reopens the written files in side databases to check their entities,
 * layers and texts. Sheet and the Database(false, true) reads open a saved file without making it
 * the active drawing. The validation tests check that a failed check reports by console or message
 * box, leaves the form open and writes no file.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;
using Xunit;
using static MireBex.Tests.TestKit;

namespace MireBex.Tests
{
    public class SheetMapTests
    {
        /// <summary>
        /// A 1000 by 1000 closed square with lower-left (x, 3456000), and its number as a height-10
        /// text near the middle. Frames at 456000 and 457000 share an edge, so each is the other's
        /// neighbour.
        /// </summary>
        static void Frame(double x, string number)
        {
            Contour("0", 0, x, 3456000, x + 1000, 3456000, x + 1000, 3457000, x, 3457000).Closed = true;
            Text("0", number, x + 400, 3456500, 10);
        }

        static System.Collections.Generic.List<Entity> Sheet(string file)
        {
            // The database has no default contents and no document, so reading a sheet leaves the
            // active drawing as it is.
            var db = new Database(false, true);
            db.ReadDwgFile(file, FileShare.Read, true, null);
            return ModelSpace(db);
        }

        static string[] Texts(string file) => Sheet(file).OfType<DBText>().Select(t => t.TextString).ToArray();

        [Fact]
        public void EachFrameIsSavedUnderItsNumberWithTitleCreditsAndTheNeighbourInItsSheetTable()
        {
            InTempFolder(dir =>
            {
                NewDrawing();
                Frame(456000, "3456.0-456.0");
                Frame(457000, "3456.0-457.0");
                var form = Open(new TKInfo());
                // This selects index 2 of the scale list, which the asserts below expect to be
                // written as 1:2000.
                Set(form, "comboBox_blc", 2);
                Set(form, "textBox_sv", dir);
                Set(form, "textBox_name", "新村");
                Set(form, "textBox_cty", "张三");
                Set(form, "textBox_shy", "李四");
                Set(form, "textBox_jcy", "王五");

                Click(form, "button_ok_Click");

                string[] west = Texts(Path.Combine(dir, "3456.0-456.0.dwg")), east = Texts(Path.Combine(dir, "3456.0-457.0.dwg"));
                Assert.Equal(2, Directory.GetFiles(dir).Length);
                // Subset requires all these texts. The sheet number appears in brackets, and each
                // credit appears as its role followed by the typed name. The east neighbour's
                // number appears as plain text in the sheet table.
                Assert.Subset(west.ToHashSet(), new[] { "新村", "(3456.0-456.0)", "1:2000", "测图员 张三", "数化员 李四", "检查员 王五", "3456.0-457.0" }.ToHashSet());
                // No field was filled for this role, so no line for it is written.
                Assert.DoesNotContain(west, t => t.StartsWith("土调员"));
                Assert.Contains("3456.0-456.0", east);
                var sheet = Sheet(Path.Combine(dir, "3456.0-456.0.dwg"));
                // The title has colour index 6 set directly, not by layer.
                Assert.Equal(GrxCAD.Colors.Color.FromColorIndex(GrxCAD.Colors.ColorMethod.ByColor, 6), sheet.OfType<DBText>().Single(t => t.TextString == "新村").Color);
                // This keeps 2D polylines that have no stretch points or exactly two that differ
                // in both X and Y, that is, diagonal strokes. The next two asserts require 16 of
                // them and none empty.
                var hatch = sheet.OfType<Polyline2d>().Select(p => { var v = new Point3dCollection(); p.GetStretchPoints(v); return v; })
                    .Where(v => v.Count == 0 || v.Count == 2 && v[0].X != v[1].X && v[0].Y != v[1].Y).ToList();
                Assert.Equal(16, hatch.Count);
                Assert.All(hatch, v => Assert.Equal(2, v.Count));
            });
        }

        [Fact]
        public void A3dFaceFrameIsNamedByTheNumberInsideIt()
        {
            InTempFolder(dir =>
            {
                NewDrawing();
                // A 3D face with four visible edges over the same square acts as the frame, and
                // the file takes its name from the text inside it.
                Add(new Face(new Point3d(456000, 3456000, 0), new Point3d(457000, 3456000, 0), new Point3d(457000, 3457000, 0),
                             new Point3d(456000, 3457000, 0), true, true, true, true), "0");
                Text("0", "3456.0-456.0", 456400, 3456500, 10);
                var form = Open(new TKInfo());
                Set(form, "comboBox_blc", 2);
                Set(form, "textBox_sv", dir);
                Set(form, "textBox_name", "新村");

                Click(form, "button_ok_Click");

                // Only the scale and the name were given, so the credits are optional and exactly
                // one file is written.
                Assert.Equal(new[] { "3456.0-456.0.dwg" }, Directory.GetFiles(dir).Select(Path.GetFileName));
            });
        }

        [Fact]
        public void OkWithoutScaleOrNameAlertsAndMakesNothing()
        {
            InTempFolder(dir =>
            {
                NewDrawing();
                Frame(456000, "3456.0-456.0");
                var form = Open(new TKInfo());
                Set(form, "textBox_sv", dir);
                Set(form, "textBox_name", "新村");
                // These checks report on the console, not by message box, so Console captures
                // them.
                string noScale = Console(() => Click(form, "button_ok_Click"));
                Set(form, "comboBox_blc", 1);
                Set(form, "textBox_name", "");
                string noName = Console(() => Click(form, "button_ok_Click"));

                Assert.Contains("请选择比例尺", noScale);
                Assert.Contains("请输入图名", noName);
                Assert.True(form.Visible);
                // Neither failed click writes a file, and the form stays open for another try.
                Assert.Empty(Directory.GetFiles(dir));
                form.Close();
            });
        }
    }

    public class BATChangeTests
    {
        [Fact]
        public void ChangedTextsMoveAndEmptiedOnesAreErasedInTheSavedCopy()
        {
            InTempFolder(dir =>
            {
                string from = Directory.CreateDirectory(Path.Combine(dir, "from")).FullName, to = Directory.CreateDirectory(Path.Combine(dir, "to")).FullName;
                // Two texts are on 9800, plus a layer-0 copy of the first, which must not change
                // because only the chosen layer is edited.
                Database source = NewDrawing("9800");
                Text("9800", "测图员 张三", 100, 0);
                Text("9800", "土调员 王五", 100, -10);
                Text("0", "测图员 张三", 100, -20);
                source.SaveAs(Path.Combine(from, "a.dwg"), true, DwgVersion.Current, null);
                // A second drawing becomes active, and the edits are checked only in the copy
                // written under to.
                NewDrawing("9800");
                var form = Open(new Chaginfos());
                // Each browse handler opens a folder dialog, and Dialogs answers it with the
                // folder path.
                Dialogs(() => Click(form, "btn_BrowseNdupdate_Click"), from);
                Dialogs(() => Click(form, "btn_BrowseSave_Click"), to);
                Set(form, "comboBox_layer", Get<ComboBox>(form, "comboBox_layer").Items.IndexOf("9800"));
                var grid = Get<DataGridView>(form, "dataGridView_Update");
                // The columns are old text, new text and X shift; the second row's empty new text
                // makes the command erase that text.
                grid.Rows.Add("测图员 张三", "测图员 李四", "2.5");
                grid.Rows.Add("土调员 王五", "", "");
                // The log path points into a folder named F:, which is created here so the write
                // can succeed.
                Directory.CreateDirectory("F:");
                string log = Path.Combine("F:", "recore.txt");
                // The log is appended to, so its earlier content is read first and the expected
                // file is that content plus one line.
                string logged = File.Exists(log) ? File.ReadAllText(log) : "";

                string output = Console(() => Click(form, "btn_Update_Click"));

                var db = new Database(false, true);
                db.ReadDwgFile(Path.Combine(to, "a.dwg"), FileShare.Read, true, null);
                var texts = ModelSpace(db).Cast<DBText>().Select(t => (t.Layer, t.TextString, t.Position.X));
                // 100 + 2.5 = 102.5 for the changed text; the erased text is gone, and the layer-0
                // text keeps its string and position.
                Assert.Equal(new[] { ("9800", "测图员 李四", 102.5), ("0", "测图员 张三", 100.0) }, texts);
                Assert.Contains("修改成功", output);
                // The log line is the file name, the erased text and a trailing tab, ended by CR
                // LF.
                Assert.Equal(logged + "a.dwg\t土调员 王五\t\r\n", File.ReadAllText(log));
            });
        }

        [Fact]
        public void MissingChoicesAreToldAndEveryDrawingIsChangedEvenWithoutTheLogFolder()
        {
            InTempFolder(dir =>
            {
                string from = Directory.CreateDirectory(Path.Combine(dir, "from")).FullName, to = Directory.CreateDirectory(Path.Combine(dir, "to")).FullName;
                Database a = NewDrawing("9800");
                Text("9800", "测图员 张三", 100, 0);
                a.SaveAs(Path.Combine(from, "a.dwg"), true, DwgVersion.Current, null);
                // b.dwg keeps its text on the locked layer K, not the chosen 9800, so its copy
                // must come out unchanged.
                Database b = NewDrawing("K");
                Text("K", "测图员 张三", 100, 0);
                Lock("K");
                b.SaveAs(Path.Combine(from, "b.dwg"), true, DwgVersion.Current, null);
                NewDrawing("9800");
                var form = Open(new Chaginfos());
                Dialogs(() => Click(form, "btn_BrowseNdupdate_Click"), from);
                Dialogs(() => Click(form, "btn_BrowseSave_Click"), to);
                var grid = Get<DataGridView>(form, "dataGridView_Update");
                // The unit suffix keeps 2.5米 from parsing as a number.
                grid.Rows.Add("测图员 张三", "测图员 李四", "2.5米");

                // With no layer chosen only the layer alert appears, so the layer check runs
                // before the distance check.
                Assert.Equal(new[] { "未选择图层！" }, Dialogs(() => Click(form, "btn_Update_Click")));
                Set(form, "comboBox_layer", Get<ComboBox>(form, "comboBox_layer").Items.IndexOf("9800"));
                Assert.Equal(new[] { "平移距离须为数字！" }, Dialogs(() => Click(form, "btn_Update_Click")));
                // After a failed check the grid can still be edited and no copy has been saved.
                Assert.False(grid.ReadOnly);
                Assert.Empty(Directory.GetFiles(to));
                grid[2, 0].Value = "2.5";
                // The log folder is removed to show that edits are still made and saved when the
                // log cannot be written.
                if (Directory.Exists("F:")) Directory.Delete("F:", true);
                string output = Console(() => Click(form, "btn_Update_Click"));

                // This reads one saved copy and returns its only text; Single fails if the count
                // of texts changed.
                DBText Saved(string name)
                {
                    var db = new Database(false, true);
                    db.ReadDwgFile(Path.Combine(to, name), FileShare.Read, true, null);
                    return ModelSpace(db).OfType<DBText>().Single();
                }
                Assert.Equal(("测图员 李四", 102.5), (Saved("a.dwg").TextString, Saved("a.dwg").Position.X));
                Assert.Equal(("K", "测图员 张三"), (Saved("b.dwg").Layer, Saved("b.dwg").TextString));
                Assert.Contains("修改成功", output);
            });
        }
    }

    public class LayercgTests
    {
        [Fact]
        public void DeletingTickedLayersEmptiesThemInTheCopySavedInTheTypedFolder()
        {
            InTempFolder(dir =>
            {
                string from = Directory.CreateDirectory(Path.Combine(dir, "from")).FullName, to = Directory.CreateDirectory(Path.Combine(dir, "to")).FullName;
                Database source = NewDrawing("ROAD", "RIVER", "HOUSE");
                Add(new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), "ROAD");
                Add(new Line(new Point3d(0, 5, 0), new Point3d(10, 5, 0)), "ROAD");
                Add(new Line(new Point3d(0, 9, 0), new Point3d(10, 9, 0)), "HOUSE");
                // ROAD is locked in the source, yet the copy must lose its lines and keep the
                // lock.
                Lock("ROAD");
                source.SaveAs(Path.Combine(from, "P.dwg"), true, DwgVersion.Current, null);
                var form = Open(new Layerchange_Form());
                // The folder dialog is answered with the source folder, after which the tick list
                // holds the layer names of P.dwg.
                Dialogs(() => Click(form, "button_choose_Click"), from);
                var layers = Get<CheckedListBox>(form, "checkedListBox_tc");
                layers.SetItemChecked(layers.Items.IndexOf("ROAD"), true);
                layers.SetItemChecked(layers.Items.IndexOf("RIVER"), true);
                // checkBox_delete empties the ticked layers, while checkBox_deletnull, in the next
                // test, erases unused ones.
                Set(form, "checkBox_delete", true);
                Set(form, "textBox_savepath", to);

                string output = Console(() => Click(form, "button_ok_Click"));

                Database copy = new Database(false, true), original = new Database(false, true);
                copy.ReadDwgFile(Path.Combine(to, "P.dwg"), FileShare.Read, true, null);
                original.ReadDwgFile(Path.Combine(from, "P.dwg"), FileShare.Read, true, null);
                // Only the HOUSE line is left in the copy. Emptied layers stay in the table, ROAD
                // stays locked, and the source file is unchanged.
                Assert.Equal(new[] { "HOUSE" }, ModelSpace(copy).Select(e => e.Layer));
                var table = (LayerTable)copy.LayerTableId.GetObject(OpenMode.ForRead);
                Assert.True(table.Has("ROAD") && table.Has("RIVER"));
                Assert.True(((LayerTableRecord)table["ROAD"].GetObject(OpenMode.ForRead)).IsLocked);
                Assert.Equal(new[] { "ROAD", "ROAD", "HOUSE" }, ModelSpace(original).Select(e => e.Layer));
                Assert.Contains("删除成功", output);
            });
        }

        [Fact]
        public void PurgingErasesOnlyTickedLayersThatNothingUsesNotEvenABlockDefinition()
        {
            InTempFolder(dir =>
            {
                string from = Directory.CreateDirectory(Path.Combine(dir, "from")).FullName, to = Directory.CreateDirectory(Path.Combine(dir, "to")).FullName;
                Database source = NewDrawing("ROAD", "RIVER", "TREE");
                Add(new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), "ROAD");
                // Inserting BLK on layer 0 creates the block definition, and the insert keeps it
                // referenced.
                SpotHeight("0", 5, 5, 0, "BLK");
                var tree = new Line(new Point3d(0, 0, 0), new Point3d(1, 1, 0));
                ((BlockTableRecord)((BlockTable)source.BlockTableId.GetObject(OpenMode.ForRead))["BLK"].GetObject(OpenMode.ForWrite)).AppendEntity(tree);
                tree.Layer = "TREE";
                source.SaveAs(Path.Combine(from, "P.dwg"), true, DwgVersion.Current, null);
                var form = Open(new Layerchange_Form());
                Dialogs(() => Click(form, "button_choose_Click"), from);
                var layers = Get<CheckedListBox>(form, "checkedListBox_tc");
                foreach (string name in new[] { "ROAD", "RIVER", "TREE" }) layers.SetItemChecked(layers.Items.IndexOf(name), true);
                Set(form, "checkBox_deletnull", true);
                Set(form, "textBox_savepath", to);

                Console(() => Click(form, "button_ok_Click"));

                var copy = new Database(false, true);
                copy.ReadDwgFile(Path.Combine(to, "P.dwg"), FileShare.Read, true, null);
                var table = (LayerTable)copy.LayerTableId.GetObject(OpenMode.ForRead);
                // Of the ticked layers only RIVER is used by nothing, so only it is erased; layer
                // 0 was never ticked.
                Assert.Equal(new[] { "0", "ROAD", "TREE" }, table.Cast<ObjectId>().Select(id => ((LayerTableRecord)id.GetObject(OpenMode.ForRead)).Name));
            });
        }
    }

    public class InstDOMTests
    {
        [Fact]
        public void TheImageGoesUnderTheDrawingOfItsNameAndAnUnmatchedDrawingIsReported()
        {
            InTempFolder(dir =>
            {
                string dom = Directory.CreateDirectory(Path.Combine(dir, "dom")).FullName, dwg = Directory.CreateDirectory(Path.Combine(dir, "dwg")).FullName;
                // The image is a 4 by 2 pixel TIFF.
                using (var bitmap = new Bitmap(4, 2)) bitmap.Save(Path.Combine(dom, "A.tif"), ImageFormat.Tiff);
                // The world file gives pixel width 0.5, no rotation, pixel height -0.5 and
                // upper-left (500000, 3500000). The image therefore spans 4×0.5 = 2 in X and 2×0.5
                // = 1 in Y.
                File.WriteAllLines(Path.Combine(dom, "A.tfw"), new[] { "0.5", "0", "0", "-0.5", "500000", "3500000" });
                Database drawing = NewDrawing();
                // The line runs corner to corner across exactly that box.
                Add(new Line(new Point3d(500000, 3499999, 0), new Point3d(500002, 3500000, 0)), "0");
                drawing.SaveAs(Path.Combine(dwg, "A.dwg"), true, DwgVersion.Current, null);
                // The same drawing is saved again as C.dwg, which has no tif of its name.
                drawing.SaveAs(Path.Combine(dwg, "C.dwg"), true, DwgVersion.Current, null);
                var form = Open(new InstDOM());
                Set(form, "textBox_dom", dom);
                Set(form, "textBox_dwg", dwg);

                var messages = Dialogs(() => Click(form, "button_ok_Click"));

                var db = new Database(false, true);
                db.ReadDwgFile(Path.Combine(dwg, "A.dwg"), FileShare.Read, true, null);
                Assert.True(((LayerTable)db.LayerTableId.GetObject(OpenMode.ForRead)).Has("DOM"));
                var entities = ModelSpace(db);
                // The image sits on a new DOM layer and comes first in model space, ahead of the
                // existing line.
                Assert.Equal(new[] { "DOM", "0" }, entities.Select(e => e.Layer));
                var image = Assert.IsType<RasterImage>(entities[0]);
                // The origin is the lower-left corner, 3500000 − 1 = 3499999, and origin plus both
                // axes is the upper-right corner (500002, 3500000).
                Assert.Equal(new Point3d(500000, 3499999, 0), image.Orientation.Origin);
                Assert.Equal(new Point3d(500002, 3500000, 0), image.Orientation.Origin + image.Orientation.Xaxis + image.Orientation.Yaxis);
                // A success for A shows no message box, so only C's failure is reported.
                Assert.Equal(new[] { "C.dwg\n无法找到与之匹配的tif图，插入失败！" }, messages);
            });
        }
    }

    public class AttributeTests
    {
        [Fact]
        public void TheTableListsEachEntityAndExportWritesItTabSeparated()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            try
            {
                NewDrawing("A", "B");
                // The closed 10 by 10 square at elevation 5 gives length 40 and area 100, and the
                // line (0,0)-(3,4) gives length 5 and no area.
                Contour("A", 5, 0, 0, 10, 0, 10, 10, 0, 10).Closed = true;
                Add(new Line(new Point3d(0, 0, 0), new Point3d(3, 4, 0)), "B");

                // attribt opens the form without returning it, so the test takes the last open
                // AttributeForm.
                new Attributeget().attribt();
                var form = System.Windows.Forms.Application.OpenForms.OfType<AttributeForm>().Last();
                var rows = Get<DataGridView>(form, "dataGridView_Info").Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
                // button1 opens a save dialog, answered with the temporary file path.
                var messages = Dialogs(() => Click(form, "button1_Click"), file);
                form.Close();

                Assert.Equal(new[] { "1 无 A 多段线 0.000 0.000 5.000 40.000 100.000", "2 无 B 直线 0.000 0.000 0.000 5.000 无" }, rows);
                // The export is a tab-separated header followed by the same rows; swapping spaces
                // for tabs works because no cell value contains a space.
                Assert.Equal(new[] { "ID\t名称\t图层\t类型\tX\tY\tZ\t长度（m）\t面积（m²）" }.Concat(rows.Select(r => r.Replace(' ', '\t'))), File.ReadAllLines(file));
                Assert.Equal("数据导出成功!", messages.Last());
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ZoomDoesNothingOnAnEmptyTableAndGivesAHorizontalLineASquareView()
        {
            NewDrawing();
            new Attributeget().attribt();
            var form = System.Windows.Forms.Application.OpenForms.OfType<AttributeForm>().Last();
            // With an empty table and no current cell, the zoom handler must return without
            // throwing.
            Click(form, "缩放至ToolStripMenuItem_Click");
            form.Close();

            NewDrawing("B");
            Add(new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), "B");
            new Attributeget().attribt();
            form = System.Windows.Forms.Application.OpenForms.OfType<AttributeForm>().Last();
            var grid = Get<DataGridView>(form, "dataGridView_Info");
            // This selects the line's row before zooming.
            grid.CurrentCell = grid[0, 0];
            Click(form, "缩放至ToolStripMenuItem_Click");
            form.Close();

            var view = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.GetCurrentView();
            // A 10 by 0 line gets a 10 by 10 view centred on its midpoint (5,0).
            Assert.Equal((10.0, 10.0, new Point2d(5, 0)), (view.Width, view.Height, view.CenterPoint));
        }
    }

    public class PickupPointTests
    {
        [Fact]
        public void VerticesAreWrittenWithTheChosenDecimalsUnderTheElevation()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            try
            {
                NewDrawing("8110", "8120");
                // An open three-vertex contour at elevation 5.
                Contour("8110", 5, 0, 0, 10, 0, 10, 10);
                Contour("8120", 10, 1, 1, 2, 2); // on a locked layer: it is only read
                Lock("8120");
                var form = Open(new PicPts());
                // Index 2 selects two decimals, as the 0.00 values below show.
                Set(form, "comboBox_Decimal", 2);

                // Console wraps Dialogs so that the save dialog is answered and the success
                // message printed to the console is captured.
                string output = Console(() => Dialogs(() => Click(form, "btn_OK_Click"), file));

                // Each polyline writes its elevation alone on a line, then one x y z line per
                // vertex with Z equal to the elevation.
                Assert.Equal(new[] { "5", "0.00 0.00 5.00", "10.00 0.00 5.00", "10.00 10.00 5.00", "10", "1.00 1.00 10.00", "2.00 2.00 10.00" },
                             File.ReadAllLines(file));
                Assert.Contains("保存成功", output);
            }
            finally { File.Delete(file); }
        }
    }
}
