/*
 * Runs a symbol-overlap check on the active drawing and flags each crowded symbol. check prepares
 * the "地物重叠" layer, then selecblock asks the user for a selection of block inserts and keeps only
 * those with listed symbol names. Each kept insert goes into two parallel lists: blocklist holds
 * its position and lowercased name, and entitylist holds the entity. search then walks both lists
 * by the same index and builds a name-specific box around each insert. It counts the objects that
 * fall inside that box. When more than one object is found, it may shift the symbol up and draws
 * the shifted box on the flag layer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Exception = GrxCAD.Runtime.Exception;
using static GrxCAD.ApplicationServices.Application;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;

namespace MireBex
{
	internal class FeatureOverlap
	{
		//地物重叠
		public static int blc;

		/// <summary>
		/// Running count of flagged symbols for one search pass. It is reported at the end of the
		/// pass and then reset to zero.
		/// </summary>
		private int number;

        /// <summary>
        /// Filled in step with entitylist, so index i in both lists always refers to the same
        /// insert. search relies on this pairing.
        /// </summary>
        List<Block> blocklist = new List<Block>();//块
        /// <summary>
        /// Entities captured in selecblock's transaction. search reopens them by ObjectId before
        /// writing to them.
        /// </summary>
        List<Entity> entitylist = new List<Entity>();//图元
		/// <summary>
		/// Snapshot of one insert: its insertion point and its lowercased block name. The name
		/// drives the box size and the move rule in search.
		/// </summary>
		public struct Block
		{
			public double x;//x坐标
			public double y;//y坐标
			public double z;//z坐标
			public string name;//名称
		public Block(double x, double y, double z, string name)
			{
				this.x = x;
				this.y = y;
				this.z = z;
				this.name = name;
			}
		}

        //检查
		public void check()
		{
			// The flag layer is created magenta if it is missing, and made current either way. The
			// outline polylines drawn later are put on this layer by name, so it must exist before
			// search runs.
			LayerControl layerControl = new LayerControl();
			string txt = "地物重叠";
			if (!layerControl.haslayername(txt))
			{
				colorgb gbcolor = new colorgb(255, 0, 255);

				layerControl.creatlayer(txt, gbcolor);
				layerControl.movelayertofront(txt);
			}
			else
			{
				layerControl.movelayertofront(txt);
			}
			//识别块
			selecblock();
			//搜索
			this.search(this.blocklist, this.entitylist);
		}

        //识别块
        private void selecblock()
		{
			//获取数据库
			Document doc = Application.DocumentManager.MdiActiveDocument;
			// The lock is taken inside the try. If StartTransaction throws, acLckDoc is still null
			// when finally runs.
			Database db = HostApplicationServices.WorkingDatabase;
			DocumentLock acLckDoc = null;//锁定文档
			Transaction tr = null;//事务管理者

            try
            {
                tr = db.TransactionManager.StartTransaction();
                acLckDoc = Application.DocumentManager.MdiActiveDocument.LockDocument();
                //以读取方式打开数据库，获取块表
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                //获取编辑器
                Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                // The filter keeps only INSERT entities, so the user's pick cannot add lines or
                // text to the candidate set.
                TypedValue[] filList = new TypedValue[1] { new TypedValue((int)DxfCode.Start, "Insert") };
                SelectionFilter filter = new SelectionFilter(filList);
                //选择图中的块
                PromptSelectionResult PSR = ed.GetSelection(filter);
                // If the prompt is cancelled or empty, nothing is added. The transaction is still
                // committed, and search then runs over empty lists and reports zero.
                if (PSR.Status == PromptStatus.OK)
                {
                    //获取选择集
                    SelectionSet SS = PSR.Value;
                    //声明对象ID集合
                    ObjectId[] acObjIdArray = new ObjectId[SS.Count];
                    //获取选择集对象
                    acObjIdArray = SS.GetObjectIds();

                    // Names are lowercased before the switch, so "GC120" and "gc120" match the
                    // same case.
                    for (int i = 0; i < acObjIdArray.Length; i++)
                    {
                        ObjectId id = acObjIdArray[i];
                        //获取选择集中的图元
                        Entity ent = (Entity)tr.GetObject(id, OpenMode.ForRead);
                        if (ent is BlockReference)
                        {
                            BlockReference br = ent as BlockReference;
                            ObjectId br_objid = br.BlockTableRecord;
                            BlockTableRecord br_record = tr.GetObject(br_objid, OpenMode.ForRead) as BlockTableRecord;
                            //块名称
                            string str = br_record.Name.ToLower();
                            Block block = new Block();
                            block.x = br.Position.X;
                            block.y = br.Position.Y;
                            block.z = br.Position.Z;
                            block.name = str;
                            // Each listed name falls through to the shared add block. Any name not
                            // listed is skipped silently, and so is never checked for overlap.
                            switch (str)
                            {
                                case "gc028":
                                case "gc090":
                                case "gc110":
                                case "gc111":
                                case "gc119":
                                case "gc120":
                                case "gc121":
                                case "gc122":
                                case "gc124":
                                case "gc125":
                                case "gc126":
                                case "gc143":
                                case "gc144":
                                case "gc145":
                                case "gc160":
                                case "gc163":
                                case "gc164":
                                case "gc165":
                                
                                case "gc200":
                                case "gc205":
                                case "gc206":
                                case "gc207":
                                case "gc208":
                                case "gc210":
                                case "gc211":
                                
                                case "gc213":
                                case "gc246":
                                case "gc251":
                                case "gc253":
                                case "gc254":
                                
                                case "gc319":
                                case "gc320":
                                case "gc322":
                                case "gc323":
                                case "gc325":
                                
                                case "gc326":
                                    entitylist.Add(ent);
                                    blocklist.Add(block);
                                    break;
                                // gc170 is kept only when the insert sits on layer "9000". The
                                // comparison is exact and case-sensitive.
                                case "gc170":
                                    if (br.Layer == "9000")
                                    {
                                        entitylist.Add(ent);
                                        blocklist.Add(block);
                                    }
                                    break;

                            }
                        }
                    }
                    // Reports the total list size. If check runs again on the same object, this
                    // total includes inserts collected by earlier runs.
                    ed.WriteMessage("\n选中块数量:" + blocklist.Count.ToString());
                }
                //提交
                tr.Commit();
            }
            catch (Exception)
            {
                // On any GrxCAD exception, the lists keep whatever was added before the failure.
                // search still runs afterwards, because check does not see the early return.
                tr.Abort();
                return;
            }
            finally
            {
                tr.Dispose();
                // Runs on success and on failure alike, so the document lock is released before
                // search takes its own per-symbol locks.
                acLckDoc.Dispose();
            }
        }

		//搜索
        public void search(List<Block> list, List<Entity> list1)
		{
			//获取数据库
        Database db = HostApplicationServices.WorkingDatabase;
			// Both fields are set to null after each iteration. The catch and finally blocks then
			// only touch the transaction and lock of an iteration that failed partway.
			Transaction tr = null;//事务管理者
			DocumentLock acLckDoc = null;//锁定文档
			try
			{
				
				//获取编辑器
				Editor ed = DocumentManager.MdiActiveDocument.Editor;
				//遍历块
				for (int i = 0; i < list.Count; i++)
				{
					//当前块的x坐标保留3位为小数
					double blkx = Math.Round(list[i].x, 3, MidpointRounding.AwayFromZero);
					// Coordinates are rounded to 3 decimals with midpoints away from zero, so
					// 12.3456 becomes 12.346. The box and the view are centred on the rounded
					// point.
					double blky = Math.Round(list[i].y, 3, MidpointRounding.AwayFromZero);
					// Uses the same index as list; this depends on selecblock adding to both lists
					// together.
					Entity entity = list1[i];
					//当前块的名称
					string currname = list[i].name;
					//获取以块为中心的块的图廓
					rebound blockboundary = get_boundary(currname);
					//长度的一半
					double length = blockboundary.height;
					//宽度的一半
					double width = blockboundary.width;
					//类型 1-上半部分 2-上下两部分 3-下半部分
					int type = blockboundary.type;
					// The table sizes are scaled by the static blc: they are halved at 1000,
					// quartered at 500, and used as they are for any other value. For example,
					// gc120 (5.0 by 1.0) at blc 1000 gives length 2.5 and half-width 0.5.
					if (blc == 1000)
					{
						length /= 2;
						width /= 2;
					}
					else if (blc == 500)
					{
						length /= 4;
						width /= 4;
					}
					//这里主要记录图廓四个顶点以供绘制完成后查找重叠
					Point3d lb = new Point3d(blkx - width, blky, 0);
					Point3d rb = new Point3d(blkx + width, blky, 0);
					Point3d ru = new Point3d(blkx + width, blky + length, 0);
					Point3d lu = new Point3d(blkx - width, blky + length, 0);
					// Type 2 spans length both above and below the insertion point. Type 1, the
					// default set above, spans only upward, from y to y + length.
					if (type == 2)
					{
						lb = new Point3d(blkx - width, blky - length, 0);
						rb = new Point3d(blkx + width, blky - length, 0);
						ru = new Point3d(blkx + width, blky + length, 0);
						lu = new Point3d(blkx - width, blky + length, 0);
					}
					else if (type == 3)
					{
						// Type 3 spans only downward, from y - length to y.
						lb = new Point3d(blkx - width, blky - length, 0);
						rb = new Point3d(blkx + width, blky - length, 0);
						ru = new Point3d(blkx + width, blky, 0);
						lu = new Point3d(blkx - width, blky, 0);
					}

					//根据检查范围（图廓顶点）设定选择集
					PromptSelectionResult psr;
					//重置视角
					using (Transaction localTransaction = db.TransactionManager.StartTransaction())
					{
						// The view is zoomed to 40 by 40 units around the symbol first, so that
						// the crossing window used next lies on screen while it is selected.
						ViewTableRecord acView = ed.GetCurrentView();
						acView.CenterPoint = new Point2d(blkx, blky);
						acView.ViewDirection = new Vector3d(0, 0, 1);
						acView.Width = 40;
						acView.Height = 40;
						ed.SetCurrentView(acView);
						localTransaction.Commit();
					}
					//以块为中心的图廓
					psr = ed.SelectCrossingWindow(lb, ru);

					//开启事务
					tr = db.TransactionManager.StartTransaction();
					// A new transaction and lock are taken per symbol and released at the end of its
					// iteration; finally releases those of an iteration that failed.
					acLckDoc = Application.DocumentManager.MdiActiveDocument.LockDocument();
					//以读取方式打开数据库，获取块表
					BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
					// Model space is opened for write so the flag outline can be appended later in
					// this same transaction.
					BlockTableRecord blocktablerecord = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

					if (psr.Status == PromptStatus.OK)
					{
						//获取选择集
						SelectionSet ss = psr.Value;
						//声明对象ID集合
						ObjectId[] acObjIdArray = new ObjectId[ss.Count];
						//获取选择集对象
						acObjIdArray = ss.GetObjectIds();
						// The symbol itself is a block reference inside its own box and is counted
						// too. A total of 1 therefore means the symbol stands alone.
						int entcount = 0;//图元数量
						for (int j = 0; j < acObjIdArray.Length; j++)
						{
							ObjectId id = acObjIdArray[j];
							//获取选择集中的图元
							Entity ent = (Entity)tr.GetObject(id, OpenMode.ForRead);
							if (ent is BlockReference)
							{
								//块参照
								BlockReference br = ent as BlockReference;

								//块名称
								ObjectId br_objid = br.BlockTableRecord;
								BlockTableRecord br_record = tr.GetObject(br_objid, OpenMode.ForRead) as BlockTableRecord;
								string br_name = br_record.Name.ToLower();
								//排除gc086块
								if (br_name != "gc086")
								{
									// gc086 inserts are ignored and never count as neighbours.
									entcount++;
								}
							}//文字
							else if (ent is DBText)
							{
								string layer = ent.Layer;
								if (layer != "0")
								{
									if (entity is BlockReference)
									{
										BlockReference entitybr = entity as BlockReference;
										DBText dBText = ent as DBText;
										// Text on any layer other than "0" counts, except text
										// whose string equals the symbol's Z formatted with one
										// decimal. For example, an insert at Z 12.34 ignores text
										// reading "12.3" but counts text reading "12.30".
										if (entitybr.Position.Z.ToString("f1", CultureInfo.InvariantCulture) != dBText.TextString)
											entcount++;
									}
								}
									
							}//干扰
							else if(ent is Polyline || ent is Polyline2d)
							{
								string layer = ent.Layer;
								// Polylines on these four layers count as interference, unless the
								// current symbol is gc200.
								if (layer == "4400" || layer == "6100" || layer == "4300" || layer == "2000")
								{
									if (currname != "gc200")
									{
										entcount++;
									}
								}
							}
						}
						//剔除当前块本身
						if (entcount > 1)
						{
							//发现重叠问题
							//绘制替身与替身范围（上移一个块高度）
							double gc_height = length * 2;
							// The shift equals the full box height, twice the scaled length. For
							// the gc120 example (length 2.5), the symbol moves from (x, y) to (x,
							// y + 5).
							Point3d p1 = new Point3d(blkx, blky, 0);
							Point3d p2 = new Point3d(blkx, blky + gc_height, 0);
							//以下图元上移
							if (currname == "gc120"
								|| currname == "gc119"
								|| currname == "gc126"
								|| currname == "gc123"
								|| currname == "gc325"
								|| currname == "gc205"
								|| currname == "gc206"
								|| currname == "gc207"
								|| currname == "gc125"
								|| currname == "gc165"
								|| currname == "gc326"
								|| currname == "gc170"
								|| currname == "gc160"
								|| currname == "gc246"
								|| currname == "gc208"
								|| currname == "gc121"
								|| currname == "gc163"
								|| currname == "gc164"
								|| currname == "gc090"
								|| currname == "gc124"
								|| currname == "gc379")
							
							{
								//识别块的事务已结束，图元须在本事务中重新以写方式打开才能移动
								entity = (Entity)tr.GetObject(entity.ObjectId, OpenMode.ForWrite);
								// Move runs only when the reopened entity is writable. The outline
								// below is drawn whether or not the move happens.
								if (entity.IsWriteEnabled)
								{
									Move(entity, p1, p2);
								}
							}
							//选择范围上移
							double lbx = lb.X;
							double lby = lb.Y;
							double rbx = rb.X;
							double rby = rb.Y;
							double rux = ru.X;
							double ruy = ru.Y;
							double lux = lu.X;
							double luy = lu.Y;
							// All four corners move up by the same shift. In the gc120 example, a
							// box spanning y to y + 2.5 becomes y + 5 to y + 7.5.
							lb = new Point3d(lbx, lby + gc_height, 0);
							rb = new Point3d(rbx, rby + gc_height, 0);
							ru = new Point3d(rux, ruy + gc_height, 0);
							lu = new Point3d(lux, luy + gc_height, 0);
							//绘制选择范围
							Point3dCollection p3dc = new Point3dCollection();
							p3dc.Add(lb);
							p3dc.Add(rb);
							p3dc.Add(ru);
							p3dc.Add(lu);
							//绘制多段线
							Polyline2d polyline = new Polyline2d(
													Poly2dType.SimplePoly,
													p3dc,
													0.0,
													true,
													0.0,
													0.0,
													null);
							// Takes database defaults first, then overrides the layer. Because
							// "地物重叠" is assigned by name, check must have created that layer
							// beforehand.
							polyline.SetDatabaseDefaults();
							polyline.Layer = "地物重叠";
							blocktablerecord.AppendEntity(polyline);
							tr.AddNewlyCreatedDBObject(polyline, true);
							// Counts only symbols that got an outline, that is, those with
							// entcount above 1.
							number++;
						}

					}
					// Committing per symbol keeps each symbol's moves and outline even if a later
					// symbol throws.
					tr.Commit();
					//释放本块的事务与文档锁
					tr.Dispose();
					tr = null;
					acLckDoc.Dispose();
					acLckDoc = null;
				}
				ed.WriteMessage("\n");
				ed.WriteMessage("检测到重叠地物:" + number.ToString());
				ed.WriteMessage("\n");
				// The reset happens only on a normal finish. After an exception, the partial count
				// carries over into the next call on this object.
				number = 0;
			}
			catch (Exception ex)
			{
				// Only the failing symbol's open transaction is aborted. Symbols committed earlier
				// keep their changes, and the loop stops at the failure.
				if (tr != null) tr.Abort();
				DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n检查中断:" + ex.Message + "\n");
				return;
			}
			finally
			{
				// Releases the lock and transaction only if the last iteration did not already
				// release them and set them to null.
				if (acLckDoc != null) acLckDoc.Dispose();
				if (tr != null) tr.Dispose();
			}
		}
		/// <summary>
		/// height and width hold half-extents. search uses width on each side of x and height as
		/// the span along y, chosen by type.
		/// </summary>
		private struct rebound
		{
			public double height;
			public double width;
			public int type;

			public rebound(double height, double width, int type)
			{
				this.height = height;
				this.width = width;
				this.type = type;
			}
		}

		//获取以块为中心的块的图廓
		private rebound get_boundary(string name)
		{
			// Zeros are always overwritten, because the default case assigns every field.
			double height = 0;
			double width = 0;
			int type = 0;
			switch (name)
			{
				case "gc028": height = 5.0; width = 4.0; type = 2; break;
				case "gc090": height = 2.5; width = 2.5; type = 2; break;
				case "gc119": height = 2.6; width = 2.6; type = 1; break;
				case "gc120": height = 5.0; width = 1.0; type = 1; break;
				case "gc121": height = 1.1; width = 1.1; type = 2; break;
				case "gc122": height = 2.1; width = 1.1; type = 2; break;
				case "gc123": height = 4.2; width = 2.1; type = 2; break;
				case "gc124": height = 3.0; width = 1.5; type = 1; break;
				case "gc125": height = 3.8; width = 1.2; type = 2; break;
				case "gc126": height = 2.5; width = 3.0; type = 2; break;
				case "gc143": height = 6.0; width = 2.0; type = 1; break;
				case "gc144": height = 6.0; width = 2.0; type = 1; break;
				case "gc145": height = 6.0; width = 2.0; type = 1; break;
				case "gc160": height = 4.7; width = 4.7; type = 2; break;
				case "gc163": height = 0.6; width = 2.5; type = 2; break;
				case "gc164": height = 0.7; width = 0.7; type = 2; break;
				case "gc165": height = 5.0; width = 1.0; type = 2; break;
				case "gc170": height = 1.1; width = 1.1; type = 2; break;
				case "gc200": height = 1.5; width = 1.5; type = 2; break;
				case "gc205": height = 5.0; width = 2.0; type = 1; break;
				case "gc206": height = 5.0; width = 2.0; type = 1; break;
				case "gc207": height = 4.0; width = 1.0; type = 2; break;
				case "gc208": height = 1.6; width = 2.4; type = 2; break;
				case "gc210": height = 6.0; width = 2.2; type = 1; break;
				case "gc211": height = 3.0; width = 2.8; type = 3; break;
				case "gc212": height = 5.0; width = 2.6; type = 1; break;
				case "gc246": height = 6.0; width = 4.0; type = 1; break;
				case "gc251": height = 1.0; width = 3.5; type = 2; break;
				case "gc253": height = 0.7; width = 0.7; type = 2; break;
				case "gc254": height = 3.0; width = 2.5; type = 2; break;
				case "gc319": height = 6.0; width = 2.0; type = 1; break;
				case "gc320": height = 6.0; width = 2.0; type = 1; break;
				case "gc322": height = 6.0; width = 2.0; type = 1; break;
				case "gc323": height = 4.0; width = 1.1; type = 1; break;
				case "gc325": height = 5.0; width = 0.7; type = 1; break;
				case "gc326": height = 1.6; width = 1.6; type = 2; break;
				// Unlisted names fall back to 2.5 × 2.0, type 2.
				default: height = 2.5; width = 2.0; type = 2; break;
			}
			// Values are unscaled; search applies the blc scale factor.
			return new rebound(height, width, type);
		}

		//移动图元
		public static void Move(Entity ent, Point3d basePt, Point3d targetPt)
		{
			//位移量的计算
			Vector3d disp = targetPt - basePt;
			//生成位移矩阵
			Matrix3d mtrx = Matrix3d.Displacement(disp);
			//在当前空间内更改实体的位置。
			ent.TransformBy(mtrx);
		}
	}
}
