/*
 * Gathers the layer names of the working database, sorts them, and then lists each layer's
 * entities. Getlyobjinfo builds one text row for each polyline, 2D polyline, line, single-line
 * text, block reference or hatch, and attribt inserts the layer name into each row before opening
 * an AttributeForm with the rows. IDs run consecutively from 1 across layers in sorted-name order,
 * because attribt passes the running count into Getlyobjinfo. For every row it builds,
 * Getlyobjinfo also appends the entity's ObjectId to the static objid_all in the same order. As a
 * result, ID n is element n-1, the mapping the form's zoom command relies on. Other entity types
 * get neither a row nor an id.
 */
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using System;
using System.Collections.Generic;

namespace MireBex
{
    internal class Attributeget
    {
        /// <summary>
        /// Shared by the instance method attribt and the static Getlyobjinfo, so it must be static.
        /// </summary>
        static List<ObjectId> objid_all = new List<ObjectId>();

        public void attribt()
        {
            // Resetting by assigning a new list leaves any form opened earlier holding its own
            // previous list.
            objid_all = new List<ObjectId>();
            List<string> layers = new List<string>();
            List<List<string>> info_all = new List<List<string>>();
            Database db = HostApplicationServices.WorkingDatabase;
            Editor ed = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LayerTable lyTab = trans.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                foreach (ObjectId item in lyTab)
                {
                    LayerTableRecord ltr = trans.GetObject(item, OpenMode.ForRead) as LayerTableRecord;
                    layers.Add(ltr.Name);
                }
                // The sort fixes the order in which layers are visited and therefore how IDs are
                // numbered.
                layers.Sort();
                trans.Commit();
            }
            // Count of rows built so far. For example, if the first layer yields 3 rows (IDs 1 to
            // 3), num becomes 3 and the next layer's rows start at ID 4.
            int num = 0;
            for (int i = 0; i < layers.Count; i++)
            {
                // num is passed by value, so increments inside Getlyobjinfo are lost; the row
                // count is added back on the next line.
                List<List<string>> curlayerinfo = Getlyobjinfo(layers[i], num);
                num += curlayerinfo.Count;
                for (int j = 0; j < curlayerinfo.Count; j++)
                {
                    // Rows from Getlyobjinfo have eight fields; the layer name is inserted as the
                    // third field to match the form's nine columns.
                    string ID = curlayerinfo[j][0];
                    string name = curlayerinfo[j][1];
                    string objtype = curlayerinfo[j][2];
                    string X = curlayerinfo[j][3];
                    string Y = curlayerinfo[j][4];
                    string Z = curlayerinfo[j][5];
                    string length = curlayerinfo[j][6];
                    string area = curlayerinfo[j][7];
                    List<string> curinfo = new List<string>();
                    curinfo.Add(ID);
                    curinfo.Add(name);
                    curinfo.Add(layers[i]);
                    curinfo.Add(objtype);
                    curinfo.Add(X);
                    curinfo.Add(Y);
                    curinfo.Add(Z);
                    curinfo.Add(length);
                    curinfo.Add(area);
                    info_all.Add(curinfo);
                }
            }
            // GetInfo must come before Show, because Show raises the form's Load event, which
            // reads the lists; the form is modeless, so attribt returns at once.
            AttributeForm sr = new AttributeForm();
            sr.GetInfo(info_all, objid_all);
            sr.Show();
        }
        /// <summary>
        /// Returns eight-field rows: ID, name, type, X, Y, Z, length and area, with numbers
        /// formatted to three decimals. The name field holds "无" for curves, the text for
        /// single-line text, the block name for block references and the pattern name for hatches.
        /// Row IDs start at num+1.
        /// </summary>
        static List<List<string>> Getlyobjinfo(string layername, int num)
        {
            List<List<string>> curlayerinfo = new List<List<string>>();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                Editor ed = GrxCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                var layTypedVal = new TypedValue[1];
                // The layer-name filter matches by pattern, so a layer name containing wildcard
                // characters can also select entities from other layers; those are skipped below.
                layTypedVal.SetValue(new TypedValue((int)DxfCode.LayerName, layername), 0);
                SelectionFilter Layerfilter = new SelectionFilter(layTypedVal);
                // When no entity matches, the status is not OK and an empty list is returned.
                PromptSelectionResult Layerres = ed.SelectAll(Layerfilter);
                if (Layerres.Status.Equals(PromptStatus.OK))
                {
                    SelectionSet lyslo = Layerres.Value;
                    ObjectId[] objidArr = new ObjectId[lyslo.Count];
                    objidArr = lyslo.GetObjectIds();
                    for (int i = 0; i < objidArr.Length; i++)
                    {
                        ObjectId ObjID = objidArr[i];
                        Entity ent = (Entity)trans.GetObject(ObjID, OpenMode.ForRead);
                        if (ent.Layer != layername) continue;//只列本图层的对象
                        // These types match the branches below, so each id added here gets exactly
                        // one row and objid_all stays aligned with the IDs.
                        if (ent is Polyline || ent is Polyline2d || ent is Line || ent is DBText || ent is BlockReference || ent is Hatch)
                            objid_all.Add(ObjID);
                        // This branch is a separate if, apart from the else-if chain that starts
                        // with Polyline2d; a Polyline matches none of the later types, so it still
                        // produces only one row.
                        if (ent is Polyline)
                        {
                            num++;
                            Polyline line = (Polyline)ent;
                            string lyname = "无";
                            string objtype = "多段线";
                            double X = line.StartPoint.X;
                            double Y = line.StartPoint.Y;
                            // The height comes from the polyline's elevation, not from its start
                            // point.
                            double Z = line.Elevation;
                            double length = line.Length;
                            string area;
                            // Area is reported only for closed polylines; open ones show "无".
                            if (line.Closed)
                            {
                                area = line.Area.ToString("0.000");
                            }
                            else
                            {
                                area = "无";
                            }
                            List<string> curinfo = new List<string>();
                            curinfo.Add(num.ToString());
                            curinfo.Add(lyname);
                            curinfo.Add(objtype);
                            curinfo.Add(X.ToString("0.000"));
                            curinfo.Add(Y.ToString("0.000"));
                            curinfo.Add(Z.ToString("0.000"));
                            curinfo.Add(length.ToString("0.000"));
                            curinfo.Add(area);
                            curlayerinfo.Add(curinfo);
                        }
                        if (ent is Polyline2d)
                        {
                            num++;
                            Polyline2d line = (Polyline2d)ent;
                            string lyname = "无";
                            string objtype = "二维多段线";
                            double X = line.StartPoint.X;
                            double Y = line.StartPoint.Y;
                            // As for Polyline, the height comes from Elevation.
                            double Z = line.Elevation;
                            double length = line.Length;
                            string area;
                            if (line.Closed)
                            {
                                area = line.Area.ToString("0.000");
                            }
                            else
                            {
                                area = "无";
                            }
                            List<string> curinfo = new List<string>();
                            curinfo.Add(num.ToString());
                            curinfo.Add(lyname);
                            curinfo.Add(objtype);
                            curinfo.Add(X.ToString("0.000"));
                            curinfo.Add(Y.ToString("0.000"));
                            curinfo.Add(Z.ToString("0.000"));
                            curinfo.Add(length.ToString("0.000"));
                            curinfo.Add(area);
                            curlayerinfo.Add(curinfo);
                        }
                        else if (ent is Line)
                        {
                            num++;
                            Line line = (Line)ent;
                            string lyname = "无";
                            string objtype = "直线";
                            double X = line.StartPoint.X;
                            double Y = line.StartPoint.Y;
                            // A line's height is read from its start point.
                            double Z = line.StartPoint.Z;
                            double length = line.Length;
                            string area;
                            if (line.Closed)
                            {
                                area = line.Area.ToString("0.000");
                            }
                            else
                            {
                                area = "无";
                            }
                            List<string> curinfo = new List<string>();
                            curinfo.Add(num.ToString());
                            curinfo.Add(lyname);
                            curinfo.Add(objtype);
                            curinfo.Add(X.ToString("0.000"));
                            curinfo.Add(Y.ToString("0.000"));
                            curinfo.Add(Z.ToString("0.000"));
                            curinfo.Add(length.ToString("0.000"));
                            curinfo.Add(area);
                            curlayerinfo.Add(curinfo);
                        }
                        else if (ent is DBText)
                        {
                            num++;
                            DBText line = (DBText)ent;
                            string lyname = line.TextString;
                            string objtype = "文字";
                            // Text coordinates come from its Position.
                            double X = line.Position.X;
                            double Y = line.Position.Y;
                            double Z = line.Position.Z;
                            string length = "无";
                            string area = "无";
                            List<string> curinfo = new List<string>();
                            curinfo.Add(num.ToString());
                            curinfo.Add(lyname);
                            curinfo.Add(objtype);
                            curinfo.Add(X.ToString("0.000"));
                            curinfo.Add(Y.ToString("0.000"));
                            curinfo.Add(Z.ToString("0.000"));
                            curinfo.Add(length);
                            curinfo.Add(area);
                            curlayerinfo.Add(curinfo);
                        }
                        else if (ent is BlockReference)
                        {
                            num++;
                            BlockReference br = (BlockReference)ent;
                            string lyname = br.Name;
                            string objtype = "块参照";
                            // Block references report their insertion position and no length or
                            // area.
                            double X = br.Position.X;
                            double Y = br.Position.Y;
                            double Z = br.Position.Z;
                            string length = "无";
                            string area = "无";
                            List<string> curinfo = new List<string>();
                            curinfo.Add(num.ToString());
                            curinfo.Add(lyname);
                            curinfo.Add(objtype);
                            curinfo.Add(X.ToString("0.000"));
                            curinfo.Add(Y.ToString("0.000"));
                            curinfo.Add(Z.ToString("0.000"));
                            curinfo.Add(length);
                            curinfo.Add(area);
                            curlayerinfo.Add(curinfo);
                        }
                        else if (ent is Hatch)
                        {
                            num++;
                            Hatch line = (Hatch)ent;
                            string lyname = line.PatternName;
                            string objtype = "图案填充";
                            // Hatches report their pattern origin in X and Y, and their Z is fixed
                            // at 0.
                            double X = line.Origin.X;
                            double Y = line.Origin.Y;
                            double Z = 0;
                            string length = "无";
                            // Unlike the other numbers, this area uses the default ToString, so it
                            // is not limited to three decimals.
                            string area = line.Area.ToString();
                            List<string> curinfo = new List<string>();
                            curinfo.Add(num.ToString());
                            curinfo.Add(lyname);
                            curinfo.Add(objtype);
                            curinfo.Add(X.ToString("0.000"));
                            curinfo.Add(Y.ToString("0.000"));
                            curinfo.Add(Z.ToString("0.000"));
                            curinfo.Add(length);
                            curinfo.Add(area);
                            curlayerinfo.Add(curinfo);
                        }
                    }
                }
                // Committing ends the read-only transaction used to open the entities.
                trans.Commit();
            }
            return curlayerinfo;
        }
    }
}
