/*
 * A settings dialog that copies the owner form's settings into its controls when it loads, and
 * writes the edited values back and saves them when Ok is pressed. The form must be shown with a
 * frmMain owner, because both Load and the clear-recent-files button cast Owner to that type. Ok
 * builds a fresh plot provider from the controls, so provider fields this form does not set take
 * that type's defaults. Reset restores the settings and then reruns the Load handler to refresh
 * every control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using JCtrl;
using JLib.JChart;
using JLib;

namespace fsViewer
{
    public class frmSettings : Form
    {
        /// <summary>
        /// Settings object taken from the owner in Load; it stays null until Load has run, and
        /// every handler except Cancel uses it.
        /// </summary>
        clsSettings sets;

        private System.ComponentModel.IContainer components = null;
        private Button btnClearRecentFiles;
        private Label lblClearRecentFiles;
        private GroupBox gbxWorkingfldr;
        private JFileCmb jfcWorkFldrFixed;
        private RadioButton rbtnWorkFldr_subfldr;
        private RadioButton rbtnWorkFldr_fixed;
        private JFileCmb jfcWorkFldrSubfldr;
        private Button btnOk;
        private Button btnCancel;
        private CheckBox chbCleanOnExit;
        private Button btnReset;
        private Label lblNoRecentFiles;
        private TextBox txtNoRecentFiles;
        private Label lblCoastlineFile;
        private JFileCmb jfcCoastlineFile;
        private JFileCmb jfcBathyFile;
        private Label lblBathyFile;
        private Label lblpalette;
        private ComboBox cmbPalette;
        private TextBox txtLineWidth;
        private Label lblLineWidth;
        private TextBox txtPointSize;
        private Label lblPointSize;
        private JFileCmb jfcBathyBreaks;
        private Label lblBathyScale;

        public frmSettings()
        {
            InitializeComponent();
        }

        //##### event handler ##############################
        #region event handler

        private void rbtnWorkFldr_File_CheckedChanged(object sender, EventArgs e)
        {
            jfcWorkFldrFixed.Enabled = false;
            jfcWorkFldrSubfldr.Enabled = false;
        }

        /// <summary>
        /// Enables only the fixed-folder picker so that just one working-folder path can be edited
        /// at a time.
        /// </summary>
        private void rbtnWorkFldr_fixed_CheckedChanged(object sender, EventArgs e)
        {
            jfcWorkFldrFixed.Enabled = true;
            jfcWorkFldrSubfldr.Enabled = false;
        }

        private void rbtnWorkFldr_subfldr_CheckedChanged(object sender, EventArgs e)
        {
            jfcWorkFldrFixed.Enabled = false;
            jfcWorkFldrSubfldr.Enabled = true;
        }

        private void btnClearRecentFiles_Click(object sender, EventArgs e)
        {
            // Removes the stored recent-file list and clears the owner's menu; this throws if
            // Owner is not a frmMain.
            JIsoStor.delSetting("recentFileCSV");
            ((frmMain)this.Owner).clearRecentFileMenu();
            MessageBox.Show("Recent file list cleared.");
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // If neither radio button is checked, the stored folder type and paths stay as they
            // were.
            if (rbtnWorkFldr_fixed.Checked)
            {
                sets.workFldrType = clsSettings.workFldrTypeEnum.fixedFldr;
                sets.workFldr = jfcWorkFldrFixed._fileName;
            }
            else if (rbtnWorkFldr_subfldr.Checked)
            {
                sets.workFldrType = clsSettings.workFldrTypeEnum.fileSubfldr;
                sets.workSubfldr = jfcWorkFldrSubfldr._fileName;
            }

            // Text that is not numeric leaves the previous recent-file count in place.
            if (JTools.IsNumeric(txtNoRecentFiles.Text))
            {
                sets.nRecentFiles = int.Parse(txtNoRecentFiles.Text);
            }
            sets.cleanOnExit = chbCleanOnExit.Checked;

            // Replaces the previous provider outright; any values not copied below come from the
            // EMVPlotProv constructor.
            sets.pp = new EMVPlotProv();
            sets.pp.JC.coastlineFile = jfcCoastlineFile._fileName;
            sets.pp.bathyFile = jfcBathyFile._fileName;
            // The breaks combo holds comma-separated numbers, e.g. "10,50,200" becomes [10, 50,
            // 200].
            sets.pp.bathyScale = JTools.csv2doubleArr(jfcBathyBreaks._fileName).ToList();
            sets.pp.JC.setpaletteByName(cmbPalette.SelectedItem.ToString());
            // Text that does not parse keeps the new provider's default; only the first line width
            // and point size are edited.
            if (int.TryParse(txtLineWidth.Text, out int lineWidth))
            {
                sets.pp.JC.lineWidth[0] = lineWidth;
            }
            if (int.TryParse(txtPointSize.Text, out int pointSize))
            {
                sets.pp.JC.pointSize[0] = pointSize;
            }
            // Saves the settings before closing; Cancel closes without calling this.
            sets.setSettings();
            this.Close();
        }

        private void frmSettings_Load(object sender, EventArgs e)
        {
            sets = ((frmMain)this.Owner).sets;
            // Reloads the settings before filling the controls, so the form shows the saved
            // values.
            sets.getSettings();
            txtNoRecentFiles.Text = sets.nRecentFiles.ToString();
            chbCleanOnExit.Checked = sets.cleanOnExit;

            // Any folder type other than fixedFldr is shown in subfolder mode.
            if (sets.workFldrType == clsSettings.workFldrTypeEnum.fixedFldr)
            {
                rbtnWorkFldr_fixed.Checked = true;
                jfcWorkFldrFixed._fileName = sets.workFldr;
                jfcWorkFldrFixed._addCurrentToList();
            }
            else
            {
                rbtnWorkFldr_subfldr.Checked = true;
                jfcWorkFldrSubfldr._fileName = sets.workSubfldr;
                jfcWorkFldrSubfldr._addCurrentToList();
            }

            jfcCoastlineFile._fileName = sets.pp.JC.coastlineFile;
            jfcCoastlineFile._addCurrentToList();

            jfcBathyFile._fileName = sets.pp.bathyFile;
            jfcBathyFile._addCurrentToList();

            // Uses the invariant culture so the decimal mark is always '.', which keeps it apart
            // from the comma separator; e.g. [10, 2.5] is shown as "10,2.5".
            jfcBathyBreaks._fileName = string.Join(",", sets.pp.bathyScale.Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            jfcBathyBreaks._addCurrentToList();

            cmbPalette.Items.Clear();
            // Replaces the palette names set in the designer with the names the chart provides.
            cmbPalette.Items.AddRange(sets.pp.JC.paletteNames);
            cmbPalette.SelectedItem = sets.pp.JC.getpaletteName();

            // Only the first line width and point size are shown, matching what Ok writes back.
            txtLineWidth.Text = sets.pp.JC.lineWidth[0].ToString();
            txtPointSize.Text = sets.pp.JC.pointSize[0].ToString();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            sets.reset();
            // Reruns the Load handler so the controls show the values after the reset.
            frmSettings_Load(this, new EventArgs());
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
            this.btnClearRecentFiles = new Button();
            this.lblClearRecentFiles = new Label();
            this.gbxWorkingfldr = new GroupBox();
            this.jfcWorkFldrSubfldr = new JFileCmb();
            this.jfcWorkFldrFixed = new JFileCmb();
            this.rbtnWorkFldr_subfldr = new RadioButton();
            this.rbtnWorkFldr_fixed = new RadioButton();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.chbCleanOnExit = new CheckBox();
            this.btnReset = new Button();
            this.lblNoRecentFiles = new Label();
            this.txtNoRecentFiles = new TextBox();
            this.lblCoastlineFile = new Label();
            this.jfcCoastlineFile = new JFileCmb();
            this.jfcBathyFile = new JFileCmb();
            this.lblBathyFile = new Label();
            this.lblpalette = new Label();
            this.cmbPalette = new ComboBox();
            this.txtLineWidth = new TextBox();
            this.lblLineWidth = new Label();
            this.txtPointSize = new TextBox();
            this.lblPointSize = new Label();
            this.jfcBathyBreaks = new JFileCmb();
            this.lblBathyScale = new Label();
            this.gbxWorkingfldr.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClearRecentFiles
            // 
            this.btnClearRecentFiles.Location = new Point(113, 8);
            this.btnClearRecentFiles.Name = "btnClearRecentFiles";
            this.btnClearRecentFiles.Size = new Size(75, 23);
            this.btnClearRecentFiles.TabIndex = 0;
            this.btnClearRecentFiles.Text = "Clear";
            this.btnClearRecentFiles.UseVisualStyleBackColor = true;
            this.btnClearRecentFiles.Click += new EventHandler(this.btnClearRecentFiles_Click);
            // 
            // lblClearRecentFiles
            // 
            this.lblClearRecentFiles.AutoSize = true;
            this.lblClearRecentFiles.Location = new Point(12, 13);
            this.lblClearRecentFiles.Name = "lblClearRecentFiles";
            this.lblClearRecentFiles.Size = new Size(95, 13);
            this.lblClearRecentFiles.TabIndex = 1;
            this.lblClearRecentFiles.Text = "Clear recent file list";
            // 
            // gbxWorkingfldr
            // 
            this.gbxWorkingfldr.Controls.Add(this.jfcWorkFldrSubfldr);
            this.gbxWorkingfldr.Controls.Add(this.jfcWorkFldrFixed);
            this.gbxWorkingfldr.Controls.Add(this.rbtnWorkFldr_subfldr);
            this.gbxWorkingfldr.Controls.Add(this.rbtnWorkFldr_fixed);
            this.gbxWorkingfldr.Location = new Point(2, 37);
            this.gbxWorkingfldr.Name = "gbxWorkingfldr";
            this.gbxWorkingfldr.Size = new Size(480, 66);
            this.gbxWorkingfldr.TabIndex = 2;
            this.gbxWorkingfldr.TabStop = false;
            this.gbxWorkingfldr.Text = "Working folder";
            // 
            // jfcWorkFldrSubfldr
            // 
            this.jfcWorkFldrSubfldr._dialogType = JFileCmb.JDialogType.None;
            this.jfcWorkFldrSubfldr._fileName = "EMVWork";
            this.jfcWorkFldrSubfldr._filter = "";
            this.jfcWorkFldrSubfldr._listLength = 25;
            this.jfcWorkFldrSubfldr._selectedIndex = -1;
            this.jfcWorkFldrSubfldr.Location = new Point(151, 40);
            this.jfcWorkFldrSubfldr.Name = "jfcWorkFldrSubfldr";
            this.jfcWorkFldrSubfldr.Size = new Size(319, 21);
            this.jfcWorkFldrSubfldr.TabIndex = 4;
            // 
            // jfcWorkFldrFixed
            // 
            this.jfcWorkFldrFixed._dialogType = JFileCmb.JDialogType.Folder;
            this.jfcWorkFldrFixed._fileName = "";
            this.jfcWorkFldrFixed._filter = "";
            this.jfcWorkFldrFixed._listLength = 25;
            this.jfcWorkFldrFixed._selectedIndex = -1;
            this.jfcWorkFldrFixed.Location = new Point(151, 19);
            this.jfcWorkFldrFixed.Name = "jfcWorkFldrFixed";
            this.jfcWorkFldrFixed.Size = new Size(319, 21);
            this.jfcWorkFldrFixed.TabIndex = 3;
            // 
            // rbtnWorkFldr_subfldr
            // 
            this.rbtnWorkFldr_subfldr.AutoSize = true;
            this.rbtnWorkFldr_subfldr.Location = new Point(10, 39);
            this.rbtnWorkFldr_subfldr.Name = "rbtnWorkFldr_subfldr";
            this.rbtnWorkFldr_subfldr.Size = new Size(134, 17);
            this.rbtnWorkFldr_subfldr.TabIndex = 2;
            this.rbtnWorkFldr_subfldr.TabStop = true;
            this.rbtnWorkFldr_subfldr.Text = "Subfolder to current file";
            this.rbtnWorkFldr_subfldr.UseVisualStyleBackColor = true;
            this.rbtnWorkFldr_subfldr.CheckedChanged += new EventHandler(this.rbtnWorkFldr_subfldr_CheckedChanged);
            // 
            // rbtnWorkFldr_fixed
            // 
            this.rbtnWorkFldr_fixed.AutoSize = true;
            this.rbtnWorkFldr_fixed.Location = new Point(10, 19);
            this.rbtnWorkFldr_fixed.Name = "rbtnWorkFldr_fixed";
            this.rbtnWorkFldr_fixed.Size = new Size(50, 17);
            this.rbtnWorkFldr_fixed.TabIndex = 1;
            this.rbtnWorkFldr_fixed.TabStop = true;
            this.rbtnWorkFldr_fixed.Text = "Fixed";
            this.rbtnWorkFldr_fixed.UseVisualStyleBackColor = true;
            this.rbtnWorkFldr_fixed.CheckedChanged += new EventHandler(this.rbtnWorkFldr_fixed_CheckedChanged);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(397, 251);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(316, 251);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // chbCleanOnExit
            // 
            this.chbCleanOnExit.AutoSize = true;
            this.chbCleanOnExit.Location = new Point(12, 251);
            this.chbCleanOnExit.Name = "chbCleanOnExit";
            this.chbCleanOnExit.Size = new Size(87, 17);
            this.chbCleanOnExit.TabIndex = 5;
            this.chbCleanOnExit.Text = "Clean on exit";
            this.chbCleanOnExit.UseVisualStyleBackColor = true;
            // 
            // btnReset
            // 
            this.btnReset.Location = new Point(235, 251);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new Size(75, 23);
            this.btnReset.TabIndex = 8;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new EventHandler(this.btnReset_Click);
            // 
            // lblNoRecentFiles
            // 
            this.lblNoRecentFiles.AutoSize = true;
            this.lblNoRecentFiles.Location = new Point(240, 13);
            this.lblNoRecentFiles.Name = "lblNoRecentFiles";
            this.lblNoRecentFiles.Size = new Size(113, 13);
            this.lblNoRecentFiles.TabIndex = 9;
            this.lblNoRecentFiles.Text = "Number of recent files:";
            // 
            // txtNoRecentFiles
            // 
            this.txtNoRecentFiles.Location = new Point(359, 10);
            this.txtNoRecentFiles.Name = "txtNoRecentFiles";
            this.txtNoRecentFiles.Size = new Size(54, 20);
            this.txtNoRecentFiles.TabIndex = 10;
            this.txtNoRecentFiles.Text = "25";
            this.txtNoRecentFiles.TextAlign = HorizontalAlignment.Right;
            // 
            // lblCoastlineFile
            // 
            this.lblCoastlineFile.AutoSize = true;
            this.lblCoastlineFile.Location = new Point(9, 106);
            this.lblCoastlineFile.Name = "lblCoastlineFile";
            this.lblCoastlineFile.Size = new Size(66, 13);
            this.lblCoastlineFile.TabIndex = 11;
            this.lblCoastlineFile.Text = "CoastlineFile";
            // 
            // jfcCoastlineFile
            // 
            this.jfcCoastlineFile._dialogType = JFileCmb.JDialogType.OpenFile;
            this.jfcCoastlineFile._fileName = "";
            this.jfcCoastlineFile._filter = "shapefile|*.shp";
            this.jfcCoastlineFile._listLength = 25;
            this.jfcCoastlineFile._selectedIndex = -1;
            this.jfcCoastlineFile.Location = new Point(79, 104);
            this.jfcCoastlineFile.Name = "jfcCoastlineFile";
            this.jfcCoastlineFile.Size = new Size(393, 21);
            this.jfcCoastlineFile.TabIndex = 12;
            // 
            // jfcBathyFile
            // 
            this.jfcBathyFile._dialogType = JFileCmb.JDialogType.OpenFile;
            this.jfcBathyFile._fileName = "";
            this.jfcBathyFile._filter = "netCdf|*.nc";
            this.jfcBathyFile._listLength = 25;
            this.jfcBathyFile._selectedIndex = -1;
            this.jfcBathyFile.Location = new Point(79, 131);
            this.jfcBathyFile.Name = "jfcBathyFile";
            this.jfcBathyFile.Size = new Size(393, 21);
            this.jfcBathyFile.TabIndex = 14;
            // 
            // lblBathyFile
            // 
            this.lblBathyFile.AutoSize = true;
            this.lblBathyFile.Location = new Point(9, 133);
            this.lblBathyFile.Name = "lblBathyFile";
            this.lblBathyFile.Size = new Size(50, 13);
            this.lblBathyFile.TabIndex = 13;
            this.lblBathyFile.Text = "BathyFile";
            // 
            // lblpalette
            // 
            this.lblpalette.AutoSize = true;
            this.lblpalette.Location = new Point(322, 160);
            this.lblpalette.Name = "lblpalette";
            this.lblpalette.Size = new Size(40, 13);
            this.lblpalette.TabIndex = 19;
            this.lblpalette.Text = "Palette";
            // 
            // cmbPalette
            // 
            this.cmbPalette.FormattingEnabled = true;
            this.cmbPalette.Items.AddRange(new object[] {
            "JChart",
            "R"});
            this.cmbPalette.Location = new Point(359, 157);
            this.cmbPalette.Name = "cmbPalette";
            this.cmbPalette.Size = new Size(113, 21);
            this.cmbPalette.TabIndex = 20;
            // 
            // txtLineWidth
            // 
            this.txtLineWidth.Location = new Point(76, 185);
            this.txtLineWidth.Name = "txtLineWidth";
            this.txtLineWidth.Size = new Size(45, 20);
            this.txtLineWidth.TabIndex = 22;
            this.txtLineWidth.Text = "1";
            this.txtLineWidth.TextAlign = HorizontalAlignment.Right;
            // 
            // lblLineWidth
            // 
            this.lblLineWidth.AutoSize = true;
            this.lblLineWidth.Location = new Point(9, 188);
            this.lblLineWidth.Name = "lblLineWidth";
            this.lblLineWidth.Size = new Size(55, 13);
            this.lblLineWidth.TabIndex = 21;
            this.lblLineWidth.Text = "Line width";
            // 
            // txtPointSize
            // 
            this.txtPointSize.Location = new Point(197, 185);
            this.txtPointSize.Name = "txtPointSize";
            this.txtPointSize.Size = new Size(45, 20);
            this.txtPointSize.TabIndex = 24;
            this.txtPointSize.Text = "4";
            this.txtPointSize.TextAlign = HorizontalAlignment.Right;
            // 
            // lblPointSize
            // 
            this.lblPointSize.AutoSize = true;
            this.lblPointSize.Location = new Point(130, 188);
            this.lblPointSize.Name = "lblPointSize";
            this.lblPointSize.Size = new Size(52, 13);
            this.lblPointSize.TabIndex = 23;
            this.lblPointSize.Text = "Point size";
            // 
            // jfcBathyBreaks
            // 
            this.jfcBathyBreaks._dialogType = JFileCmb.JDialogType.None;
            this.jfcBathyBreaks._fileName = "";
            this.jfcBathyBreaks._filter = "";
            this.jfcBathyBreaks._listLength = 25;
            this.jfcBathyBreaks._selectedIndex = -1;
            this.jfcBathyBreaks.Location = new Point(79, 157);
            this.jfcBathyBreaks.Name = "jfcBathyBreaks";
            this.jfcBathyBreaks.Size = new Size(237, 21);
            this.jfcBathyBreaks.TabIndex = 26;
            // 
            // lblBathyScale
            // 
            this.lblBathyScale.AutoSize = true;
            this.lblBathyScale.Location = new Point(12, 165);
            this.lblBathyScale.Name = "lblBathyScale";
            this.lblBathyScale.Size = new Size(61, 13);
            this.lblBathyScale.TabIndex = 27;
            this.lblBathyScale.Text = "BathyScale";
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(484, 281);
            this.Controls.Add(this.lblBathyScale);
            this.Controls.Add(this.jfcBathyBreaks);
            this.Controls.Add(this.txtPointSize);
            this.Controls.Add(this.lblPointSize);
            this.Controls.Add(this.txtLineWidth);
            this.Controls.Add(this.lblLineWidth);
            this.Controls.Add(this.cmbPalette);
            this.Controls.Add(this.lblpalette);
            this.Controls.Add(this.jfcBathyFile);
            this.Controls.Add(this.lblBathyFile);
            this.Controls.Add(this.jfcCoastlineFile);
            this.Controls.Add(this.lblCoastlineFile);
            this.Controls.Add(this.txtNoRecentFiles);
            this.Controls.Add(this.lblNoRecentFiles);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.chbCleanOnExit);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gbxWorkingfldr);
            this.Controls.Add(this.lblClearRecentFiles);
            this.Controls.Add(this.btnClearRecentFiles);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmSettings";
            this.Text = "fsViewer - settings";
            this.Load += new EventHandler(this.frmSettings_Load);
            this.gbxWorkingfldr.ResumeLayout(false);
            this.gbxWorkingfldr.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
