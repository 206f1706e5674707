/*
 * Sorts contour polylines onto index or intermediate layers according to their elevation. Hierak
 * sets the static interval and source-layer name, then calls hierarchy(). hierarchy() first
 * ensures layer "8120" (yellow) and layer "8110" exist, and then checks each contour's elevation.
 * An elevation that is a multiple of five intervals sends the contour to "8120"; every other
 * elevation sends it to "8110". Each layer change runs in its own document lock and transaction.
 */
using System;
using Exception = GrxCAD.Runtime.Exception;
using static GrxCAD.ApplicationServices.Application;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;

namespace MireBex
{
	//等高线分层2
	internal class Hierarchy
	{
		/// <summary>
		/// Contour interval set by Hierak. Index contours fall every five intervals.
		/// </summary>
		public static int gap;

		/// <summary>
		/// Layer name passed to BasicFunction.getHeight to collect the contour ids.
		/// </summary>
		public static string CrtLayerName;

		public void hierarchy()
		{
			//获取ObjectId
			ObjectId[] contourIds = BasicFunction.getHeight(CrtLayerName);
			
			//图层
			LayerControl indexLayer = new LayerControl();
			// Index layer "8120" is created yellow if missing and made current before any
			// contour is moved onto it.
			string indexLayerName = "8120";
			if (!indexLayer.haslayername(indexLayerName))
			{
				colorgb gbcolor = new colorgb(255, 255, 0);
				indexLayer.creatlayer(indexLayerName, gbcolor);
				indexLayer.movelayertofront(indexLayerName);
			}
			else
				indexLayer.movelayertofront(indexLayerName);

			LayerControl normalLayer = new LayerControl();
			string normalLayerName = "8110";
			if (!normalLayer.haslayername(normalLayerName))
			{
				colorgb gbcolor = new colorgb(0, 0, 0);
				normalLayer.creatlayer(normalLayerName, gbcolor);
				normalLayer.movelayertofront(normalLayerName);
			}
			else
				normalLayer.movelayertofront(normalLayerName);
			// Both layers are set up before this check, so they exist even when no contours are
			// found.
			if (contourIds == null)
			{
				return;
			}
			for (int i = 0; i < contourIds.Length; i++)
			{
				Polyline polyline = BasicFunction.GetDBObject(contourIds[i]) as Polyline;
				// Elevation is rounded to 7 decimals before the modulus, so tiny float noise does
				// not miss a multiple. For example, with gap 2 the index step is 10: 30 goes to
				// "8120", and 32 leaves a remainder of 2.
				if (Math.Round(polyline.Elevation, 7, MidpointRounding.AwayFromZero) % ((double)gap * 5.0) == 0.0 && polyline.Layer != indexLayerName)
				{
					ChangeLayer(polyline.Id, indexLayerName);
				}
				// Any nonzero remainder goes to "8110". Contours already on the target layer are
				// not reopened.
				if (Math.Round(polyline.Elevation, 7, MidpointRounding.AwayFromZero) % ((double)gap * 5.0) != 0.0)
				{
					if (polyline.Layer != normalLayerName)
					{
						ChangeLayer(polyline.Id, normalLayerName);
					}
				}
			}
		}

		//修改选择集中图元图层
		private void ChangeLayer(ObjectId c1Id, string LayerName)
		{

			Database db = HostApplicationServices.WorkingDatabase;
			//声明文档锁
			DocumentLock acLckDoc = Application.DocumentManager.MdiActiveDocument.LockDocument();
			// The lock is released in finally even if opening the entity throws. Whatever the
			// exception is, it still reaches the caller and stops the loop.
			try
			{
				using (Transaction acTrans = db.TransactionManager.StartTransaction())
				{
					BlockTable acBlkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForRead);
					BlockTableRecord acBlkTblRec = (BlockTableRecord)acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
					Entity ent = (Entity)c1Id.GetObject(OpenMode.ForWrite);
					ent.Layer = LayerName;
					acTrans.Commit();
				}
			}
			finally
			{
				acLckDoc.Dispose();
			}
		}
	}
}
