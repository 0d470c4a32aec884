namespace Devart.SytaTor.DataGeneration.Oracle.Views
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    public partial class DSIntervalGeneratorView
    {
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel;
        private TableLayoutPanel tlpDateTimePanel;
        private TableLayoutPanel tlpFractionTimeZonePanel;
        private LabelControl lbMaxValue1;
        private LabelControl lbMinValue1;
        private LabelControl lbDay;
        private LabelControl lbMaxValue2;
        private LabelControl lbMinValue2;
        private LabelControl lbTime;
        private LabelControl lbFraction;
        private SpinEdit seMinDay;
        private SpinEdit seMaxDay;
        private TimeEdit seMinTime;
        private TimeEdit seMaxTime;
        private SpinEdit seMinFraction;
        private SpinEdit seMaxFraction;
        private CheckEdit chkDateRandom;
        private CheckEdit chkTimeRandom;
        private CheckEdit chkFractionRandom;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tlpDateTimePanel = new System.Windows.Forms.TableLayoutPanel();
            this.lbMaxValue1 = new DevExpress.XtraEditors.LabelControl();
            this.lbMinValue1 = new DevExpress.XtraEditors.LabelControl();
            this.lbDay = new DevExpress.XtraEditors.LabelControl();
            this.seMinDay = new DevExpress.XtraEditors.SpinEdit();
            this.seMaxDay = new DevExpress.XtraEditors.SpinEdit();
            this.chkDateRandom = new DevExpress.XtraEditors.CheckEdit();
            this.lbTime = new DevExpress.XtraEditors.LabelControl();
            this.seMinTime = new DevExpress.XtraEditors.TimeEdit();
            this.seMaxTime = new DevExpress.XtraEditors.TimeEdit();
            this.chkTimeRandom = new DevExpress.XtraEditors.CheckEdit();
            this.tlpFractionTimeZonePanel = new System.Windows.Forms.TableLayoutPanel();
            this.lbMaxValue2 = new DevExpress.XtraEditors.LabelControl();
            this.lbMinValue2 = new DevExpress.XtraEditors.LabelControl();
            this.lbFraction = new DevExpress.XtraEditors.LabelControl();
            this.seMinFraction = new DevExpress.XtraEditors.SpinEdit();
            this.seMaxFraction = new DevExpress.XtraEditors.SpinEdit();
            this.chkFractionRandom = new DevExpress.XtraEditors.CheckEdit();
            this.flowLayoutPanel.SuspendLayout();
            this.tlpDateTimePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.seMinDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinDay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxDay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDateRandom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDateRandom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTimeRandom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTimeRandom.Properties)).BeginInit();
            this.tlpFractionTimeZonePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.seMinFraction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinFraction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxFraction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxFraction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFractionRandom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFractionRandom.Properties)).BeginInit();
            this.SuspendLayout();
            //
            // flowLayoutPanel
            //
            this.flowLayoutPanel.AutoSize = true;
            this.flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel.Controls.Add(this.tlpDateTimePanel);
            this.flowLayoutPanel.Controls.Add(this.tlpFractionTimeZonePanel);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(406, 106);
            this.flowLayoutPanel.TabIndex = 0;
            this.flowLayoutPanel.Resize += new System.EventHandler(flowLayoutPanel_Resize);
            //
            // tlpDateTimePanel
            //
            this.tlpDateTimePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpDateTimePanel.AutoSize = true;
            this.tlpDateTimePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpDateTimePanel.ColumnCount = 3;
            this.tlpDateTimePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDateTimePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDateTimePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDateTimePanel.Controls.Add(this.lbMaxValue1, 0, 2);
            this.tlpDateTimePanel.Controls.Add(this.lbMinValue1, 0, 1);
            this.tlpDateTimePanel.Controls.Add(this.lbDay, 1, 0);
            this.tlpDateTimePanel.Controls.Add(this.seMinDay, 1, 1);
            this.tlpDateTimePanel.Controls.Add(this.seMaxDay, 1, 2);
            this.tlpDateTimePanel.Controls.Add(this.chkDateRandom, 1, 3);
            this.tlpDateTimePanel.Controls.Add(this.lbTime, 2, 0);
            this.tlpDateTimePanel.Controls.Add(this.seMinTime, 2, 1);
            this.tlpDateTimePanel.Controls.Add(this.seMaxTime, 2, 2);
            this.tlpDateTimePanel.Controls.Add(this.chkTimeRandom, 2, 3);
            this.tlpDateTimePanel.Location = new System.Drawing.Point(0, 0);
            this.tlpDateTimePanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpDateTimePanel.Name = "tlpDateTimePanel";
            this.tlpDateTimePanel.RowCount = 4;
            this.tlpDateTimePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDateTimePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDateTimePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDateTimePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDateTimePanel.Size = new System.Drawing.Size(203, 106);
            this.tlpDateTimePanel.TabIndex = 0;
            //
            // lbMaxValue1
            //
            this.lbMaxValue1.AllowHtmlString = true;
            this.lbMaxValue1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbMaxValue1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbMaxValue1.Location = new System.Drawing.Point(0, 54);
            this.lbMaxValue1.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.lbMaxValue1.Name = "lbMaxValue1";
            this.lbMaxValue1.Size = new System.Drawing.Size(28, 13);
            this.lbMaxValue1.TabIndex = 1;
            this.lbMaxValue1.Text = "<b>Ma&x</b>:";
            //
            // lbMinValue1
            //
            this.lbMinValue1.AllowHtmlString = true;
            this.lbMinValue1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbMinValue1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbMinValue1.Location = new System.Drawing.Point(0, 23);
            this.lbMinValue1.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.lbMinValue1.Name = "lbMinValue1";
            this.lbMinValue1.Size = new System.Drawing.Size(24, 13);
            this.lbMinValue1.TabIndex = 0;
            this.lbMinValue1.Text = "<b>M&in</b>:";
            //
            // lbDay
            //
            this.lbDay.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbDay.Location = new System.Drawing.Point(36, 4);
            this.lbDay.Margin = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.lbDay.Name = "lbDay";
            this.lbDay.Size = new System.Drawing.Size(23, 13);
            this.lbDay.TabIndex = 2;
            this.lbDay.Text = "Day";
            //
            // seMinDay
            //
            this.seMinDay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.seMinDay.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seMinDay.Location = new System.Drawing.Point(32, 23);
            this.seMinDay.Margin = new System.Windows.Forms.Padding(0, 6, 8, 0);
            this.seMinDay.Name = "seMinDay";
            this.seMinDay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seMinDay.Properties.IsFloatValue = false;
            this.seMinDay.Properties.Mask.EditMask = "N00";
            this.seMinDay.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.seMinDay.Properties.MaxLength = 2;
            this.seMinDay.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.seMinDay.Properties.ValidateOnEnterKey = true;
            this.seMinDay.Size = new System.Drawing.Size(85, 20);
            this.seMinDay.TabIndex = 3;
            //
            // seMaxDay
            //
            this.seMaxDay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.seMaxDay.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seMaxDay.Location = new System.Drawing.Point(32, 51);
            this.seMaxDay.Margin = new System.Windows.Forms.Padding(0, 8, 8, 8);
            this.seMaxDay.Name = "seMaxDay";
            this.seMaxDay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seMaxDay.Properties.IsFloatValue = false;
            this.seMaxDay.Properties.Mask.EditMask = "N00";
            this.seMaxDay.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.seMaxDay.Properties.MaxLength = 2;
            this.seMaxDay.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.seMaxDay.Properties.ValidateOnEnterKey = true;
            this.seMaxDay.Size = new System.Drawing.Size(85, 20);
            this.seMaxDay.TabIndex = 4;
            //
            // chkDateRandom
            //
            this.chkDateRandom.Location = new System.Drawing.Point(32, 79);
            this.chkDateRandom.Margin = new System.Windows.Forms.Padding(0, 0, 8, 8);
            this.chkDateRandom.Name = "chkDateRandom";
            this.chkDateRandom.Properties.AutoWidth = true;
            this.chkDateRandom.Properties.Caption = "R&andom";
            this.chkDateRandom.Size = new System.Drawing.Size(61, 19);
            this.chkDateRandom.TabIndex = 5;
            //
            // lbTime
            //
            this.lbTime.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbTime.Location = new System.Drawing.Point(129, 4);
            this.lbTime.Margin = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.lbTime.Name = "lbTime";
            this.lbTime.Size = new System.Drawing.Size(22, 13);
            this.lbTime.TabIndex = 6;
            this.lbTime.Text = "Time";
            //
            // seMinTime
            //
            this.seMinTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.seMinTime.EditValue = new System.DateTime(2014, 12, 10, 0, 0, 0, 0);
            this.seMinTime.Location = new System.Drawing.Point(125, 23);
            this.seMinTime.Margin = new System.Windows.Forms.Padding(0, 6, 8, 0);
            this.seMinTime.Name = "seMinTime";
            this.seMinTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seMinTime.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.seMinTime.Properties.ValidateOnEnterKey = true;
            this.seMinTime.Size = new System.Drawing.Size(70, 20);
            this.seMinTime.TabIndex = 7;
            this.seMinTime.EditValueChanged += new System.EventHandler(this.seMinTime_EditValueChanged);
            //
            // seMaxTime
            //
            this.seMaxTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.seMaxTime.EditValue = new System.DateTime(2014, 12, 10, 0, 0, 0, 0);
            this.seMaxTime.Location = new System.Drawing.Point(125, 51);
            this.seMaxTime.Margin = new System.Windows.Forms.Padding(0, 8, 8, 8);
            this.seMaxTime.Name = "seMaxTime";
            this.seMaxTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seMaxTime.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.seMaxTime.Properties.ValidateOnEnterKey = true;
            this.seMaxTime.Size = new System.Drawing.Size(70, 20);
            this.seMaxTime.TabIndex = 8;
            this.seMaxTime.EditValueChanged += new System.EventHandler(this.seMaxTime_EditValueChanged);
            //
            // chkTimeRandom
            //
            this.chkTimeRandom.Location = new System.Drawing.Point(125, 79);
            this.chkTimeRandom.Margin = new System.Windows.Forms.Padding(0, 0, 8, 8);
            this.chkTimeRandom.Name = "chkTimeRandom";
            this.chkTimeRandom.Properties.AutoWidth = true;
            this.chkTimeRandom.Properties.Caption = "Ra&ndom";
            this.chkTimeRandom.Size = new System.Drawing.Size(61, 19);
            this.chkTimeRandom.TabIndex = 9;
            //
            // tlpFractionTimeZonePanel
            //
            this.tlpFractionTimeZonePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpFractionTimeZonePanel.AutoSize = true;
            this.tlpFractionTimeZonePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpFractionTimeZonePanel.ColumnCount = 3;
            this.tlpFractionTimeZonePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpFractionTimeZonePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpFractionTimeZonePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpFractionTimeZonePanel.Controls.Add(this.lbMaxValue2, 0, 2);
            this.tlpFractionTimeZonePanel.Controls.Add(this.lbMinValue2, 0, 1);
            this.tlpFractionTimeZonePanel.Controls.Add(this.lbFraction, 1, 0);
            this.tlpFractionTimeZonePanel.Controls.Add(this.seMinFraction, 1, 1);
            this.tlpFractionTimeZonePanel.Controls.Add(this.seMaxFraction, 1, 2);
            this.tlpFractionTimeZonePanel.Controls.Add(this.chkFractionRandom, 1, 3);
            this.tlpFractionTimeZonePanel.Location = new System.Drawing.Point(203, 0);
            this.tlpFractionTimeZonePanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpFractionTimeZonePanel.Name = "tlpFractionTimeZonePanel";
            this.tlpFractionTimeZonePanel.RowCount = 4;
            this.tlpFractionTimeZonePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpFractionTimeZonePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpFractionTimeZonePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpFractionTimeZonePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpFractionTimeZonePanel.Size = new System.Drawing.Size(203, 106);
            this.tlpFractionTimeZonePanel.TabIndex = 1;
            //
            // lbMaxValue2
            //
            this.lbMaxValue2.AllowHtmlString = true;
            this.lbMaxValue2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbMaxValue2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbMaxValue2.Location = new System.Drawing.Point(0, 54);
            this.lbMaxValue2.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.lbMaxValue2.Name = "lbMaxValue2";
            this.lbMaxValue2.Size = new System.Drawing.Size(28, 13);
            this.lbMaxValue2.TabIndex = 11;
            this.lbMaxValue2.Text = "<b>Ma&x</b>:";
            this.lbMaxValue2.Visible = false;
            //
            // lbMinValue2
            //
            this.lbMinValue2.AllowHtmlString = true;
            this.lbMinValue2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbMinValue2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbMinValue2.Location = new System.Drawing.Point(0, 23);
            this.lbMinValue2.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.lbMinValue2.Name = "lbMinValue2";
            this.lbMinValue2.Size = new System.Drawing.Size(24, 13);
            this.lbMinValue2.TabIndex = 10;
            this.lbMinValue2.Text = "<b>M&in</b>:";
            this.lbMinValue2.Visible = false;
            //
            // lbFraction
            //
            this.lbFraction.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbFraction.Location = new System.Drawing.Point(36, 4);
            this.lbFraction.Margin = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.lbFraction.Name = "lbFraction";
            this.lbFraction.Size = new System.Drawing.Size(39, 13);
            this.lbFraction.TabIndex = 12;
            this.lbFraction.Text = "Fraction";
            //
            // seMinFraction
            //
            this.seMinFraction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.seMinFraction.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seMinFraction.Location = new System.Drawing.Point(32, 23);
            this.seMinFraction.Margin = new System.Windows.Forms.Padding(0, 6, 8, 0);
            this.seMinFraction.Name = "seMinFraction";
            this.seMinFraction.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seMinFraction.Properties.IsFloatValue = false;
            this.seMinFraction.Properties.Mask.EditMask = "N00";
            this.seMinFraction.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.seMinFraction.Properties.MaxLength = 3;
            this.seMinFraction.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.seMinFraction.Properties.ValidateOnEnterKey = true;
            this.seMinFraction.Size = new System.Drawing.Size(85, 20);
            this.seMinFraction.TabIndex = 13;
            //
            // seMaxFraction
            //
            this.seMaxFraction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.seMaxFraction.EditValue = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.seMaxFraction.Location = new System.Drawing.Point(32, 51);
            this.seMaxFraction.Margin = new System.Windows.Forms.Padding(0, 8, 8, 8);
            this.seMaxFraction.Name = "seMaxFraction";
            this.seMaxFraction.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seMaxFraction.Properties.IsFloatValue = false;
            this.seMaxFraction.Properties.Mask.EditMask = "N00";
            this.seMaxFraction.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.seMaxFraction.Properties.MaxLength = 6;
            this.seMaxFraction.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.seMaxFraction.Properties.ValidateOnEnterKey = true;
            this.seMaxFraction.Size = new System.Drawing.Size(85, 20);
            this.seMaxFraction.TabIndex = 14;
            //
            // chkFractionRandom
            //
            this.chkFractionRandom.Location = new System.Drawing.Point(32, 79);
            this.chkFractionRandom.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.chkFractionRandom.Name = "chkFractionRandom";
            this.chkFractionRandom.Properties.AutoWidth = true;
            this.chkFractionRandom.Properties.Caption = "Rand&om";
            this.chkFractionRandom.Size = new System.Drawing.Size(61, 19);
            this.chkFractionRandom.TabIndex = 15;
            //
            // DateTimeGeneralView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(8);
            this.Name = "DateTimeGeneralView";
            this.Size = new System.Drawing.Size(406, 106);
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.tlpDateTimePanel.ResumeLayout(false);
            this.tlpDateTimePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.seMinDay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxDay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDateRandom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDateRandom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTimeRandom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTimeRandom)).EndInit();
            this.tlpFractionTimeZonePanel.ResumeLayout(false);
            this.tlpFractionTimeZonePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.seMinFraction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinFraction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxFraction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxFraction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFractionRandom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFractionRandom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
