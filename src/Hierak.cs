/*
 * Presents a dialog that collects a contour interval and the layer holding the contours, and then
 * starts Hierarchy. On load, the layer list is filled from the drawing's layer table, sorted by
 * name. OK checks the input in order: the interval is not empty, a layer is chosen, the interval
 * is an integer, and it is not zero. Only after all checks pass does it store both values in
 * Hierarchy's static fields, close the form and run the layering pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MireBex
{
	public class Hierak : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox comboBox_CrtLayer;

		private System.Windows.Forms.Label label_CrtLayer;

		private System.Windows.Forms.TextBox textBox_Gap;

		private System.Windows.Forms.Label label_Gap;

		private System.Windows.Forms.Button btn_Cancel;

		private System.Windows.Forms.Button btn_OK;

		private System.ComponentModel.IContainer components = null;

		public Hierak()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The combo is set to list-only, so the user cannot type a layer name that does not exist.
		/// </summary>
		private void Hierak_Load(object sender, EventArgs e)
		{
			comboBox_CrtLayer.DropDownStyle = ComboBoxStyle.DropDownList;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			GrxCAD.DatabaseServices.Database database = GrxCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
			using (GrxCAD.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction())
			{
				List<string> list = new List<string>();
				
				GrxCAD.DatabaseServices.LayerTable layerTable = transaction.GetObject(database.LayerTableId, GrxCAD.DatabaseServices.OpenMode.ForRead) as GrxCAD.DatabaseServices.LayerTable;
				// Items are added in sorted order, so the index from list.IndexOf also matches the
				// combo item index.
				foreach (GrxCAD.DatabaseServices.ObjectId item in layerTable)
				{
					GrxCAD.DatabaseServices.LayerTableRecord layerTableRecord = transaction.GetObject(item, GrxCAD.DatabaseServices.OpenMode.ForRead) as GrxCAD.DatabaseServices.LayerTableRecord;
					list.Add(layerTableRecord.Name);
				}
				list.Sort();
				for (int i = 0; i < list.Count; i++)
				{
					comboBox_CrtLayer.Items.Add(list[i]);
				}
				// "8110" is preselected when present. Otherwise nothing is selected, and OK stops
				// at the layer check.
				if (list.Contains("8110"))
				{
					comboBox_CrtLayer.SelectedIndex = list.IndexOf("8110");
				}
				transaction.Commit();
			}
		}

		/// <summary>
		/// Each failed check shows an alert and keeps the form open.
		/// </summary>
		private void btn_OK_Click(object sender, EventArgs e)
		{
			if (textBox_Gap.Text == "")
			{
				GrxCAD.ApplicationServices.Application.ShowAlertDialog("请输入等高距");
			}
			else if (comboBox_CrtLayer.Text == "")
			{
				GrxCAD.ApplicationServices.Application.ShowAlertDialog("请选择当前等高线所在图层");
			}
			else
			{
				int gapValue;
				// Input such as "2.5" or "abc" is rejected here.
				if (!int.TryParse(textBox_Gap.Text, out gapValue))
				{
					GrxCAD.ApplicationServices.Application.ShowAlertDialog("等高距须为整数");
					return;
				}
				// The interval becomes part of the divisor in Hierarchy's modulus test, so zero is
				// refused.
				if (gapValue == 0)
				{
					GrxCAD.ApplicationServices.Application.ShowAlertDialog("等高距不能为0");
					return;
				}
				// The settings travel through static fields. Hierarchy reads them when hierarchy()
				// runs, so they must be set before that call.
				Hierarchy.gap = gapValue;
				Hierarchy.CrtLayerName = comboBox_CrtLayer.Text;
				// The form closes before the pass runs, so it does not stay open during the layer
				// changes.
				Close();
				Hierarchy hierarchy = new Hierarchy();
				hierarchy.hierarchy();
			}
		}

		private void btn_Cancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.comboBox_CrtLayer = new ComboBox();
			this.label_CrtLayer = new Label();
			this.textBox_Gap = new TextBox();
			this.label_Gap = new Label();
			this.btn_Cancel = new Button();
			this.btn_OK = new Button();
			base.SuspendLayout();
			this.comboBox_CrtLayer.BackColor = SystemColors.Window;
			this.comboBox_CrtLayer.FormattingEnabled = true;
			this.comboBox_CrtLayer.Location = new Point(204, 40);
			this.comboBox_CrtLayer.Name = "comboBox_CrtLayer";
			this.comboBox_CrtLayer.Size = new Size(169, 23);
			this.comboBox_CrtLayer.TabIndex = 7;
			this.label_CrtLayer.AutoSize = true;
			this.label_CrtLayer.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.label_CrtLayer.Location = new Point(75, 43);
			this.label_CrtLayer.Name = "label_CrtLayer";
			this.label_CrtLayer.Size = new Size(112, 15);
			this.label_CrtLayer.TabIndex = 6;
			this.label_CrtLayer.Text = "等高线所在图层";
			this.textBox_Gap.Location = new Point(204, 97);
			this.textBox_Gap.Name = "textBox_Gap";
			this.textBox_Gap.Size = new Size(169, 25);
			this.textBox_Gap.TabIndex = 5;
			this.label_Gap.AutoSize = true;
			this.label_Gap.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.label_Gap.Location = new Point(135, 100);
			this.label_Gap.Name = "label_Gap";
			this.label_Gap.Size = new Size(52, 15);
			this.label_Gap.TabIndex = 4;
			this.label_Gap.Text = "等高距";
			this.btn_Cancel.Location = new Point(283, 149);
			this.btn_Cancel.Margin = new Padding(4);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new Size(100, 29);
			this.btn_Cancel.TabIndex = 34;
			this.btn_Cancel.Text = "取 消";
			this.btn_Cancel.UseVisualStyleBackColor = true;
			this.btn_Cancel.Click += btn_Cancel_Click;
			this.btn_OK.Location = new Point(117, 149);
			this.btn_OK.Margin = new Padding(4);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new Size(100, 29);
			this.btn_OK.TabIndex = 33;
			this.btn_OK.Text = "确 定";
			this.btn_OK.UseVisualStyleBackColor = true;
			this.btn_OK.Click += btn_OK_Click;
			base.AutoScaleDimensions = new SizeF(8f, 15f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(500, 219);
			base.Controls.Add(this.btn_Cancel);
			base.Controls.Add(this.btn_OK);
			base.Controls.Add(this.comboBox_CrtLayer);
			base.Controls.Add(this.label_CrtLayer);
			base.Controls.Add(this.textBox_Gap);
			base.Controls.Add(this.label_Gap);
			base.Name = "Hierak";
			this.Text = "等高线分层";
			base.Load += Hierak_Load;
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
