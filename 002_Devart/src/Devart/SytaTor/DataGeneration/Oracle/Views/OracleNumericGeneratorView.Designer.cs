using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.Oracle;
using Devart.Shell.Common;
using DevExpress.Utils.Text;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Oracle.Views
{
	partial class OracleNumericGeneratorView
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tlpLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.lbMin = new DevExpress.XtraEditors.LabelControl();
			this.lbMax = new DevExpress.XtraEditors.LabelControl();
			this.lbValue = new DevExpress.XtraEditors.LabelControl();
			this.seMinValue = new DevExpress.XtraEditors.SpinEdit();
			this.seMaxValue = new DevExpress.XtraEditors.SpinEdit();
			this.lbResult = new DevExpress.XtraEditors.LabelControl();
			this.lbMinResult = new DevExpress.XtraEditors.LabelControl();
			this.lbMaxResult = new DevExpress.XtraEditors.LabelControl();
			this.tlpLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.seMinValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinValue.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxValue.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// tlpLayoutPanel
			// 
			this.tlpLayoutPanel.AutoSize = true;
			this.tlpLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tlpLayoutPanel.ColumnCount = 4;
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpLayoutPanel.Controls.Add(this.lbMin, 0, 1);
			this.tlpLayoutPanel.Controls.Add(this.lbMax, 0, 2);
			this.tlpLayoutPanel.Controls.Add(this.lbValue, 1, 0);
			this.tlpLayoutPanel.Controls.Add(this.seMinValue, 1, 1);
			this.tlpLayoutPanel.Controls.Add(this.seMaxValue, 1, 2);
			this.tlpLayoutPanel.Controls.Add(this.lbResult, 2, 0);
			this.tlpLayoutPanel.Controls.Add(this.lbMinResult, 2, 1);
			this.tlpLayoutPanel.Controls.Add(this.lbMaxResult, 2, 2);
			this.tlpLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tlpLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.tlpLayoutPanel.Name = "tlpLayoutPanel";
			this.tlpLayoutPanel.RowCount = 4;
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpLayoutPanel.Size = new System.Drawing.Size(301, 81);
			this.tlpLayoutPanel.TabIndex = 0;
			// 
			// lbMin
			// 
			this.lbMin.AllowHtmlString = true;
			this.lbMin.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbMin.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbMin.Location = new System.Drawing.Point(4, 28);
			this.lbMin.Margin = new System.Windows.Forms.Padding(4);
			this.lbMin.Name = "lbMin";
			this.lbMin.Size = new System.Drawing.Size(24, 13);
			this.lbMin.TabIndex = 0;
			this.lbMin.Text = "<b>&Min</b>:";
			// 
			// lbMax
			// 
			this.lbMax.AllowHtmlString = true;
			this.lbMax.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbMax.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbMax.Location = new System.Drawing.Point(4, 58);
			this.lbMax.Margin = new System.Windows.Forms.Padding(4);
			this.lbMax.Name = "lbMax";
			this.lbMax.Size = new System.Drawing.Size (28, 13);
			this.lbMax.TabIndex = 1;
			this.lbMax.Text = "<b>Ma&x</b>:";
			// 
			// lbValue
			// 
			this.lbValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbValue.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbValue.Location = new System.Drawing.Point(40, 4);
			this.lbValue.Margin = new System.Windows.Forms.Padding(4);
			this.lbValue.Name = "lbValue";
			this.lbValue.Size = new System.Drawing.Size(26, 13);
			this.lbValue.TabIndex = 2;
			this.lbValue.Text = "Value";
			// 
			// seMinValue
			// 
			this.seMinValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.seMinValue.EditValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.seMinValue.Location = new System.Drawing.Point(40, 25);
			this.seMinValue.Margin = new System.Windows.Forms.Padding(4);
			this.seMinValue.Name = "seMinValue";
			this.seMinValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMinValue.Properties.IsFloatValue = false;
			this.seMinValue.Properties.Mask.EditMask = "N00";
			this.seMinValue.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMinValue.Properties.MaxLength = 3;
			this.seMinValue.Properties.ValidateOnEnterKey = true;
			this.seMinValue.Properties.ValueChanged += new System.EventHandler(this.OnMinValueChanged);
			this.seMinValue.Size = new System.Drawing.Size(215, 20);
			this.seMinValue.TabIndex = 3;
			// 
			// seMaxValue
			// 
			this.seMaxValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.seMaxValue.EditValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.seMaxValue.Location = new System.Drawing.Point(40, 53);
			this.seMaxValue.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
			this.seMaxValue.Name = "seMaxValue";
			this.seMaxValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMaxValue.Properties.IsFloatValue = false;
			this.seMaxValue.Properties.Mask.EditMask = "N00";
			this.seMaxValue.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxValue.Properties.MaxLength = 3;
			this.seMaxValue.Properties.ValidateOnEnterKey = true;
			this.seMaxValue.Properties.ValueChanged += new System.EventHandler(this.OnMaxValueChanged);
			this.seMaxValue.Size = new System.Drawing.Size(215, 20);
			this.seMaxValue.TabIndex = 4;
			// 
			// lbResult
			// 
			this.lbResult.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbResult.Location = new System.Drawing.Point(267, 4);
			this.lbResult.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
			this.lbResult.Name = "lbResult";
			this.lbResult.Size = new System.Drawing.Size(30, 13);
			this.lbResult.TabIndex = 5;
			this.lbResult.Text = "Result";
			// 
			// lbMinResult
			// 
			this.lbMinResult.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lbMinResult.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbMinResult.Location = new System.Drawing.Point(297, 29);
			this.lbMinResult.Margin = new System.Windows.Forms.Padding(8, 8, 4, 4);
			this.lbMinResult.Name = "lbMinResult";
			this.lbMinResult.Size = new System.Drawing.Size(0, 13);
			this.lbMinResult.TabIndex = 6;
			// 
			// lbMaxResult
			// 
			this.lbMaxResult.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lbMaxResult.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbMaxResult.Location = new System.Drawing.Point(297, 57);
			this.lbMaxResult.Margin = new System.Windows.Forms.Padding(8, 8, 4, 4);
			this.lbMaxResult.Name = "lbMaxResult";
			this.lbMaxResult.Size = new System.Drawing.Size(0, 13);
			this.lbMaxResult.TabIndex = 7;
			// 
			// OracleNumericGeneratorView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tlpLayoutPanel);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "OracleNumericGeneratorView";
			this.Size = new System.Drawing.Size(301, 81);
			this.tlpLayoutPanel.ResumeLayout(false);
			this.tlpLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.seMinValue.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxValue.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxValue)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tlpLayoutPanel;
		private LabelControl lbValue;
		private LabelControl lbMin;
		private LabelControl lbMax;
		private SpinEdit seMinValue;
		private SpinEdit seMaxValue;
		private LabelControl lbResult;
		private LabelControl lbMinResult;
		private LabelControl lbMaxResult;
	}
}
