using fsViewer.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace fsViewer{
    public partial class frmMain{
        #region variables
        private System.ComponentModel.IContainer components = null;
        private SplitContainer spcBot;
        private SplitContainer spcTop;
        private MenuStrip menuStrip1;
        private Panel spcTopNavPnl;
        private Button spcTopBtnNav1;
        private TextBox txtBot;
        private Panel spcBotNavPnl;
        private Button spcBotBtnNav1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private Panel pnlToolIcons;
        private Label lblFileInfo;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ComboBox cmbPlotType;
        private ComboBox cmbItem;
        private PictureBox pbxPlot;
        private Panel pnlPlotTools_area;
        private Label lblPALayer;
        private Label lblPATimestep;
        private JCtrl.JDataNavigator jdnPALayer;
        private JCtrl.JDataNavigator jdnPATimestep;
        private ComboBox cmbPAColors;
        private Label lblPAPalette;
        private TextBox txtPAZFrom;
        private Label lblPAZFrom;
        private TextBox txtPAZTo;
        private Label lblPAZTo;
        private Button btnPARefresh;
        private Button btnTSTool;
        private Panel pnlPlotTools_ts;
        private Label lblPTLayer;
        private Label lblPTElem;
        private JCtrl.JDataNavigator jdnTPLayer;
        private JCtrl.JDataNavigator jdnTPElem;
        private Label lblTPXaxis;
        private DateTimePicker dtpTPXaxisMin;
        private Label lblTPYaxis;
        private Label lblTPXaxisTo;
        private DateTimePicker dtpTPXaxisMax;
        private TextBox txtTPYaxisMin;
        private Button btnTPReset;
        private Button btnTPRefresh;
        private TextBox txtTPYaxisMax;
        private Label lblTPYaxisTo;
        private Button btnSecTool;
        private Panel pnlPlotTools_section;
        private Button btnSecReset;
        private ComboBox cmbSecPalette;
        private Label lblSecPalette;
        private Label lblSecTimestep;
        private JCtrl.JDataNavigator jdnSecTimestep;
        private Panel pnlPlotTool_AreaSec;
        private Label lblSec_SecPoints;
        private JCtrl.JFileCmb jfcSecPoints;
        private Button btnSecCancel;
        private Button btnSecOk;
        private TextBox txtSecZTo;
        private Label lblSecZTo;
        private TextBox txtSecZFrom;
        private Label lblSecZFrom;
        private Button btnZoomTool;
        private Label lblInfo;
        private Panel pnlPlotTools_mesh;
        private CheckBox chbmesh_vfno;
        private CheckBox chbmesh_nodeno;
        private CheckBox chbmesh_elemno;
        private Button btnMeshReset;
        private CheckBox chbmesh_voronoi;
        private Button btnMesh_find;
        private TextBox txtMesh_find;
        private ComboBox cmbMesh_find;
        private Label lblMesh_find;
        private CheckBox cbPAOutline;
        private Button btnPtTool;
        private Panel pnlPlotTools_pt;
        private Button btnpt_save;
        private TextBox txtpt_name;
        private Label lblpt_name;
        private TextBox txtpt_lat;
        private Label lblpt_lat;
        private TextBox txtpt_lon;
        private ListBox lstpt_pts;
        private Label lblpt_lon;
        private Label lblpt_info;
        private CheckBox chbpt_shownames;
        private Button btnPAReset;
        private Button btnPAAutoZScale;
        private ToolStripMenuItem infoToolStripMenuItem;
        private Panel pnlPlotTools_editmesh;
        private Label lblEditMesh_mode;
        private ComboBox cmbEditMesh_mode;
        private Button btnEditMesh_Cancel;
        private Button btnEditMesh_save;
        private Panel pnlPlotTools_bathy;
        private JCtrl.JFileCmb jfc_bathy;
        private Label lblBathyfile;
        private Button btnBathy_cancel;
        private Button btnBathy_save;
        private TextBox txtBathy_zto;
        private Label lblBathy_zto;
        private TextBox txtBathy_zfrom;
        private Label lblBathy_zfrom;
        private TextBox txtBathy_curVal;
        private Label lblBathy_curVal;
        private Button btnBathy_reset;
        private CheckBox cbPAShowValues;
        private Panel pnlEditMeshTria;
        private Button btnEditMeshTria;
        private Label lblEditMeshTria;
        private ComboBox cmbEditMeshTria;
        private Button btnEditMeshTria_addIsland;
        private Button btnEditMeshTria_addLand;
        private Button btnEditMesh_clearSel;
        private Label lblEditMeshTriaOpt;
        private TextBox txtEditMeshTriaOpt;
        private CheckBox chbEditMeshAddCoast;
        private CheckBox chbEditMeshAddAngles;
        private Panel pnlEditMeshTools;
        private Button EditMeshToolsGo;
        private Label lblEditMeshTools;
        private ComboBox cmbEditMeshTools;
        private TextBox txtEditMeshArgs;
        private Label lblEditMeshArgs;
        private Button btnDumpAsCSV;
        private Button btnBathy_Refresh;
        private Button Btn_Bathy_SetMinVal;
        private CheckBox cbPAVelArrows;
        private TextBox txtPAVelArrowScale;
        private Panel pnlEditMeshSection;
        private Label lblEditMeshSectionNLength;
        private TextBox txtEditMeshSectionNLength;
        private Label lblEditMeshSectionSWidth;
        private Button btnEditMeshSectionGo;
        private TextBox txtEditMeshSectionSWidth;
        private CheckBox chbEditMeshAddBathy;
        private Label lblEditMeshSectionNWidth;
        private TextBox txtEditMeshSectionNWidth;
        private Label lblSetInfo;
        private TextBox txtEditMeshTriaOptFloat;
        private CheckBox chbABMNumbers;
        private CheckBox chbmesh_bndno;
        #endregion

        protected override void Dispose(bool disposing){
            if(disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent(){
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.spcBot = new System.Windows.Forms.SplitContainer();
            this.spcTop = new System.Windows.Forms.SplitContainer();
            this.txtEditMeshTriaOptFloat = new System.Windows.Forms.TextBox();
            this.pnlPlotTools_bathy = new System.Windows.Forms.Panel();
            this.Btn_Bathy_SetMinVal = new System.Windows.Forms.Button();
            this.btnBathy_Refresh = new System.Windows.Forms.Button();
            this.btnBathy_reset = new System.Windows.Forms.Button();
            this.txtBathy_curVal = new System.Windows.Forms.TextBox();
            this.lblBathy_curVal = new System.Windows.Forms.Label();
            this.txtBathy_zto = new System.Windows.Forms.TextBox();
            this.lblBathy_zto = new System.Windows.Forms.Label();
            this.txtBathy_zfrom = new System.Windows.Forms.TextBox();
            this.lblBathy_zfrom = new System.Windows.Forms.Label();
            this.jfc_bathy = new JCtrl.JFileCmb();
            this.lblBathyfile = new System.Windows.Forms.Label();
            this.btnBathy_cancel = new System.Windows.Forms.Button();
            this.btnBathy_save = new System.Windows.Forms.Button();
            this.pnlPlotTools_editmesh = new System.Windows.Forms.Panel();
            this.chbEditMeshAddBathy = new System.Windows.Forms.CheckBox();
            this.chbEditMeshAddCoast = new System.Windows.Forms.CheckBox();
            this.btnEditMesh_clearSel = new System.Windows.Forms.Button();
            this.lblEditMesh_mode = new System.Windows.Forms.Label();
            this.cmbEditMesh_mode = new System.Windows.Forms.ComboBox();
            this.btnEditMesh_Cancel = new System.Windows.Forms.Button();
            this.btnEditMesh_save = new System.Windows.Forms.Button();
            this.chbEditMeshAddAngles = new System.Windows.Forms.CheckBox();
            this.pnlEditMeshTria = new System.Windows.Forms.Panel();
            this.lblEditMeshTriaOpt = new System.Windows.Forms.Label();
            this.txtEditMeshTriaOpt = new System.Windows.Forms.TextBox();
            this.btnEditMeshTria_addIsland = new System.Windows.Forms.Button();
            this.btnEditMeshTria_addLand = new System.Windows.Forms.Button();
            this.btnEditMeshTria = new System.Windows.Forms.Button();
            this.lblEditMeshTria = new System.Windows.Forms.Label();
            this.cmbEditMeshTria = new System.Windows.Forms.ComboBox();
            this.pnlEditMeshSection = new System.Windows.Forms.Panel();
            this.lblEditMeshSectionNWidth = new System.Windows.Forms.Label();
            this.txtEditMeshSectionNWidth = new System.Windows.Forms.TextBox();
            this.lblEditMeshSectionNLength = new System.Windows.Forms.Label();
            this.txtEditMeshSectionNLength = new System.Windows.Forms.TextBox();
            this.lblEditMeshSectionSWidth = new System.Windows.Forms.Label();
            this.btnEditMeshSectionGo = new System.Windows.Forms.Button();
            this.txtEditMeshSectionSWidth = new System.Windows.Forms.TextBox();
            this.pnlEditMeshTools = new System.Windows.Forms.Panel();
            this.txtEditMeshArgs = new System.Windows.Forms.TextBox();
            this.lblEditMeshArgs = new System.Windows.Forms.Label();
            this.EditMeshToolsGo = new System.Windows.Forms.Button();
            this.lblEditMeshTools = new System.Windows.Forms.Label();
            this.cmbEditMeshTools = new System.Windows.Forms.ComboBox();
            this.pnlPlotTools_area = new System.Windows.Forms.Panel();
            this.txtPAVelArrowScale = new System.Windows.Forms.TextBox();
            this.cbPAVelArrows = new System.Windows.Forms.CheckBox();
            this.cbPAShowValues = new System.Windows.Forms.CheckBox();
            this.btnPAReset = new System.Windows.Forms.Button();
            this.btnPAAutoZScale = new System.Windows.Forms.Button();
            this.cbPAOutline = new System.Windows.Forms.CheckBox();
            this.btnPARefresh = new System.Windows.Forms.Button();
            this.txtPAZTo = new System.Windows.Forms.TextBox();
            this.lblPAZTo = new System.Windows.Forms.Label();
            this.txtPAZFrom = new System.Windows.Forms.TextBox();
            this.lblPAZFrom = new System.Windows.Forms.Label();
            this.cmbPAColors = new System.Windows.Forms.ComboBox();
            this.lblPAPalette = new System.Windows.Forms.Label();
            this.lblPALayer = new System.Windows.Forms.Label();
            this.lblPATimestep = new System.Windows.Forms.Label();
            this.jdnPALayer = new JCtrl.JDataNavigator();
            this.jdnPATimestep = new JCtrl.JDataNavigator();
            this.pnlPlotTools_pt = new System.Windows.Forms.Panel();
            this.chbpt_shownames = new System.Windows.Forms.CheckBox();
            this.lblpt_info = new System.Windows.Forms.Label();
            this.btnpt_save = new System.Windows.Forms.Button();
            this.txtpt_name = new System.Windows.Forms.TextBox();
            this.lblpt_name = new System.Windows.Forms.Label();
            this.txtpt_lat = new System.Windows.Forms.TextBox();
            this.lblpt_lat = new System.Windows.Forms.Label();
            this.txtpt_lon = new System.Windows.Forms.TextBox();
            this.lstpt_pts = new System.Windows.Forms.ListBox();
            this.lblpt_lon = new System.Windows.Forms.Label();
            this.pnlPlotTools_mesh = new System.Windows.Forms.Panel();
            this.btnMesh_find = new System.Windows.Forms.Button();
            this.txtMesh_find = new System.Windows.Forms.TextBox();
            this.cmbMesh_find = new System.Windows.Forms.ComboBox();
            this.lblMesh_find = new System.Windows.Forms.Label();
            this.chbmesh_voronoi = new System.Windows.Forms.CheckBox();
            this.chbmesh_vfno = new System.Windows.Forms.CheckBox();
            this.chbmesh_nodeno = new System.Windows.Forms.CheckBox();
            this.chbmesh_elemno = new System.Windows.Forms.CheckBox();
            this.btnMeshReset = new System.Windows.Forms.Button();
            this.pnlPlotTool_AreaSec = new System.Windows.Forms.Panel();
            this.lblSec_SecPoints = new System.Windows.Forms.Label();
            this.jfcSecPoints = new JCtrl.JFileCmb();
            this.btnSecCancel = new System.Windows.Forms.Button();
            this.btnSecOk = new System.Windows.Forms.Button();
            this.pnlPlotTools_ts = new System.Windows.Forms.Panel();
            this.btnTPReset = new System.Windows.Forms.Button();
            this.btnTPRefresh = new System.Windows.Forms.Button();
            this.txtTPYaxisMax = new System.Windows.Forms.TextBox();
            this.lblTPYaxisTo = new System.Windows.Forms.Label();
            this.txtTPYaxisMin = new System.Windows.Forms.TextBox();
            this.lblTPYaxis = new System.Windows.Forms.Label();
            this.lblTPXaxisTo = new System.Windows.Forms.Label();
            this.dtpTPXaxisMax = new System.Windows.Forms.DateTimePicker();
            this.lblTPXaxis = new System.Windows.Forms.Label();
            this.dtpTPXaxisMin = new System.Windows.Forms.DateTimePicker();
            this.lblPTLayer = new System.Windows.Forms.Label();
            this.lblPTElem = new System.Windows.Forms.Label();
            this.jdnTPLayer = new JCtrl.JDataNavigator();
            this.jdnTPElem = new JCtrl.JDataNavigator();
            this.pbxPlot = new System.Windows.Forms.PictureBox();
            this.pnlPlotTools_section = new System.Windows.Forms.Panel();
            this.chbABMNumbers = new System.Windows.Forms.CheckBox();
            this.txtSecZTo = new System.Windows.Forms.TextBox();
            this.lblSecZTo = new System.Windows.Forms.Label();
            this.txtSecZFrom = new System.Windows.Forms.TextBox();
            this.lblSecZFrom = new System.Windows.Forms.Label();
            this.btnSecReset = new System.Windows.Forms.Button();
            this.cmbSecPalette = new System.Windows.Forms.ComboBox();
            this.lblSecPalette = new System.Windows.Forms.Label();
            this.lblSecTimestep = new System.Windows.Forms.Label();
            this.jdnSecTimestep = new JCtrl.JDataNavigator();
            this.lblSetInfo = new System.Windows.Forms.Label();
            this.btnDumpAsCSV = new System.Windows.Forms.Button();
            this.btnPtTool = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnZoomTool = new System.Windows.Forms.Button();
            this.btnSecTool = new System.Windows.Forms.Button();
            this.btnTSTool = new System.Windows.Forms.Button();
            this.cmbItem = new System.Windows.Forms.ComboBox();
            this.cmbPlotType = new System.Windows.Forms.ComboBox();
            this.lblFileInfo = new System.Windows.Forms.Label();
            this.spcTopNavPnl = new System.Windows.Forms.Panel();
            this.pnlToolIcons = new System.Windows.Forms.Panel();
            this.spcTopBtnNav1 = new System.Windows.Forms.Button();
            this.txtBot = new System.Windows.Forms.TextBox();
            this.spcBotNavPnl = new System.Windows.Forms.Panel();
            this.spcBotBtnNav1 = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chbmesh_bndno = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.spcBot)).BeginInit();
            this.spcBot.Panel1.SuspendLayout();
            this.spcBot.Panel2.SuspendLayout();
            this.spcBot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spcTop)).BeginInit();
            this.spcTop.Panel1.SuspendLayout();
            this.spcTop.Panel2.SuspendLayout();
            this.spcTop.SuspendLayout();
            this.pnlPlotTools_bathy.SuspendLayout();
            this.pnlPlotTools_editmesh.SuspendLayout();
            this.pnlEditMeshTria.SuspendLayout();
            this.pnlEditMeshSection.SuspendLayout();
            this.pnlEditMeshTools.SuspendLayout();
            this.pnlPlotTools_area.SuspendLayout();
            this.pnlPlotTools_pt.SuspendLayout();
            this.pnlPlotTools_mesh.SuspendLayout();
            this.pnlPlotTool_AreaSec.SuspendLayout();
            this.pnlPlotTools_ts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxPlot)).BeginInit();
            this.pnlPlotTools_section.SuspendLayout();
            this.spcTopNavPnl.SuspendLayout();
            this.spcBotNavPnl.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // spcBot
            // 
            this.spcBot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spcBot.Location = new System.Drawing.Point(0, 24);
            this.spcBot.Margin = new System.Windows.Forms.Padding(0);
            this.spcBot.Name = "spcBot";
            this.spcBot.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spcBot.Panel1
            // 
            this.spcBot.Panel1.Controls.Add(this.spcTop);
            this.spcBot.Panel1MinSize = 15;
            // 
            // spcBot.Panel2
            // 
            this.spcBot.Panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spcBot.Panel2.Controls.Add(this.txtBot);
            this.spcBot.Panel2.Controls.Add(this.spcBotNavPnl);
            this.spcBot.Panel2MinSize = 15;
            this.spcBot.Size = new System.Drawing.Size(938, 581);
            this.spcBot.SplitterDistance = 452;
            this.spcBot.TabIndex = 1;
            // 
            // spcTop
            // 
            this.spcTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spcTop.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spcTop.Location = new System.Drawing.Point(0, 0);
            this.spcTop.Margin = new System.Windows.Forms.Padding(0);
            this.spcTop.Name = "spcTop";
            // 
            // spcTop.Panel1
            // 
            this.spcTop.Panel1.Controls.Add(this.txtEditMeshTriaOptFloat);
            this.spcTop.Panel1.Controls.Add(this.pnlPlotTools_bathy);
            this.spcTop.Panel1.Controls.Add(this.pnlPlotTools_editmesh);
            this.spcTop.Panel1.Controls.Add(this.pnlPlotTools_area);
            this.spcTop.Panel1.Controls.Add(this.pnlPlotTools_pt);
            this.spcTop.Panel1.Controls.Add(this.pnlPlotTools_mesh);
            this.spcTop.Panel1.Controls.Add(this.pnlPlotTool_AreaSec);
            this.spcTop.Panel1.Controls.Add(this.pnlPlotTools_ts);
            this.spcTop.Panel1.Controls.Add(this.pbxPlot);
            this.spcTop.Panel1.Controls.Add(this.pnlPlotTools_section);
            this.spcTop.Panel1.Resize += new System.EventHandler(this.spcTop_Panel1_Resize);
            this.spcTop.Panel1MinSize = 15;
            // 
            // spcTop.Panel2
            // 
            this.spcTop.Panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spcTop.Panel2.Controls.Add(this.lblSetInfo);
            this.spcTop.Panel2.Controls.Add(this.btnDumpAsCSV);
            this.spcTop.Panel2.Controls.Add(this.btnPtTool);
            this.spcTop.Panel2.Controls.Add(this.lblInfo);
            this.spcTop.Panel2.Controls.Add(this.btnZoomTool);
            this.spcTop.Panel2.Controls.Add(this.btnSecTool);
            this.spcTop.Panel2.Controls.Add(this.btnTSTool);
            this.spcTop.Panel2.Controls.Add(this.cmbItem);
            this.spcTop.Panel2.Controls.Add(this.cmbPlotType);
            this.spcTop.Panel2.Controls.Add(this.lblFileInfo);
            this.spcTop.Panel2.Controls.Add(this.spcTopNavPnl);
            this.spcTop.Panel2.Resize += new System.EventHandler(this.spcTop_Panel2_Resize);
            this.spcTop.Panel2MinSize = 15;
            this.spcTop.Size = new System.Drawing.Size(938, 452);
            this.spcTop.SplitterDistance = 756;
            this.spcTop.TabIndex = 1;
            // 
            // txtEditMeshTriaOptFloat
            // 
            this.txtEditMeshTriaOptFloat.Location = new System.Drawing.Point(626, 19);
            this.txtEditMeshTriaOptFloat.Multiline = true;
            this.txtEditMeshTriaOptFloat.Name = "txtEditMeshTriaOptFloat";
            this.txtEditMeshTriaOptFloat.Size = new System.Drawing.Size(100, 132);
            this.txtEditMeshTriaOptFloat.TabIndex = 25;
            this.txtEditMeshTriaOptFloat.Visible = false;
            this.txtEditMeshTriaOptFloat.MouseLeave += new System.EventHandler(this.txtEditMeshTriaOptFloat_MouseLeave);
            // 
            // pnlPlotTools_bathy
            // 
            this.pnlPlotTools_bathy.Controls.Add(this.Btn_Bathy_SetMinVal);
            this.pnlPlotTools_bathy.Controls.Add(this.btnBathy_Refresh);
            this.pnlPlotTools_bathy.Controls.Add(this.btnBathy_reset);
            this.pnlPlotTools_bathy.Controls.Add(this.txtBathy_curVal);
            this.pnlPlotTools_bathy.Controls.Add(this.lblBathy_curVal);
            this.pnlPlotTools_bathy.Controls.Add(this.txtBathy_zto);
            this.pnlPlotTools_bathy.Controls.Add(this.lblBathy_zto);
            this.pnlPlotTools_bathy.Controls.Add(this.txtBathy_zfrom);
            this.pnlPlotTools_bathy.Controls.Add(this.lblBathy_zfrom);
            this.pnlPlotTools_bathy.Controls.Add(this.jfc_bathy);
            this.pnlPlotTools_bathy.Controls.Add(this.lblBathyfile);
            this.pnlPlotTools_bathy.Controls.Add(this.btnBathy_cancel);
            this.pnlPlotTools_bathy.Controls.Add(this.btnBathy_save);
            this.pnlPlotTools_bathy.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPlotTools_bathy.Location = new System.Drawing.Point(0, 121);
            this.pnlPlotTools_bathy.Name = "pnlPlotTools_bathy";
            this.pnlPlotTools_bathy.Size = new System.Drawing.Size(756, 53);
            this.pnlPlotTools_bathy.TabIndex = 21;
            // 
            // Btn_Bathy_SetMinVal
            // 
            this.Btn_Bathy_SetMinVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Btn_Bathy_SetMinVal.Location = new System.Drawing.Point(368, 28);
            this.Btn_Bathy_SetMinVal.Margin = new System.Windows.Forms.Padding(0);
            this.Btn_Bathy_SetMinVal.Name = "Btn_Bathy_SetMinVal";
            this.Btn_Bathy_SetMinVal.Size = new System.Drawing.Size(65, 20);
            this.Btn_Bathy_SetMinVal.TabIndex = 28;
            this.Btn_Bathy_SetMinVal.Text = "SetMinVal";
            this.Btn_Bathy_SetMinVal.UseVisualStyleBackColor = true;
            this.Btn_Bathy_SetMinVal.Click += new System.EventHandler(this.Btn_Bathy_SetMinVal_Click);
            // 
            // btnBathy_Refresh
            // 
            this.btnBathy_Refresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBathy_Refresh.Location = new System.Drawing.Point(526, 4);
            this.btnBathy_Refresh.Margin = new System.Windows.Forms.Padding(0);
            this.btnBathy_Refresh.Name = "btnBathy_Refresh";
            this.btnBathy_Refresh.Size = new System.Drawing.Size(55, 20);
            this.btnBathy_Refresh.TabIndex = 27;
            this.btnBathy_Refresh.Text = "Refresh";
            this.btnBathy_Refresh.UseVisualStyleBackColor = true;
            this.btnBathy_Refresh.Click += new System.EventHandler(this.doRefresh);
            // 
            // btnBathy_reset
            // 
            this.btnBathy_reset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBathy_reset.Location = new System.Drawing.Point(527, 28);
            this.btnBathy_reset.Margin = new System.Windows.Forms.Padding(0);
            this.btnBathy_reset.Name = "btnBathy_reset";
            this.btnBathy_reset.Size = new System.Drawing.Size(55, 20);
            this.btnBathy_reset.TabIndex = 26;
            this.btnBathy_reset.Text = "Reset";
            this.btnBathy_reset.UseVisualStyleBackColor = true;
            this.btnBathy_reset.Click += new System.EventHandler(this.btnBathy_reset_Click);
            // 
            // txtBathy_curVal
            // 
            this.txtBathy_curVal.Location = new System.Drawing.Point(236, 27);
            this.txtBathy_curVal.Name = "txtBathy_curVal";
            this.txtBathy_curVal.Size = new System.Drawing.Size(123, 20);
            this.txtBathy_curVal.TabIndex = 25;
            this.txtBathy_curVal.Text = "0";
            // 
            // lblBathy_curVal
            // 
            this.lblBathy_curVal.AutoSize = true;
            this.lblBathy_curVal.Location = new System.Drawing.Point(166, 30);
            this.lblBathy_curVal.Name = "lblBathy_curVal";
            this.lblBathy_curVal.Size = new System.Drawing.Size(70, 13);
            this.lblBathy_curVal.TabIndex = 24;
            this.lblBathy_curVal.Text = "Current value";
            // 
            // txtBathy_zto
            // 
            this.txtBathy_zto.Location = new System.Drawing.Point(118, 27);
            this.txtBathy_zto.Name = "txtBathy_zto";
            this.txtBathy_zto.Size = new System.Drawing.Size(35, 20);
            this.txtBathy_zto.TabIndex = 23;
            this.txtBathy_zto.Text = "30";
            // 
            // lblBathy_zto
            // 
            this.lblBathy_zto.AutoSize = true;
            this.lblBathy_zto.Location = new System.Drawing.Point(96, 32);
            this.lblBathy_zto.Name = "lblBathy_zto";
            this.lblBathy_zto.Size = new System.Drawing.Size(16, 13);
            this.lblBathy_zto.TabIndex = 22;
            this.lblBathy_zto.Text = "to";
            // 
            // txtBathy_zfrom
            // 
            this.txtBathy_zfrom.Location = new System.Drawing.Point(55, 27);
            this.txtBathy_zfrom.Name = "txtBathy_zfrom";
            this.txtBathy_zfrom.Size = new System.Drawing.Size(35, 20);
            this.txtBathy_zfrom.TabIndex = 21;
            this.txtBathy_zfrom.Text = "0";
            // 
            // lblBathy_zfrom
            // 
            this.lblBathy_zfrom.AutoSize = true;
            this.lblBathy_zfrom.Location = new System.Drawing.Point(13, 32);
            this.lblBathy_zfrom.Name = "lblBathy_zfrom";
            this.lblBathy_zfrom.Size = new System.Drawing.Size(37, 13);
            this.lblBathy_zfrom.TabIndex = 20;
            this.lblBathy_zfrom.Text = "Z from";
            // 
            // jfc_bathy
            // 
            this.jfc_bathy._dialogType = JCtrl.JFileCmb.JDialogType.saveFileDlg;
            this.jfc_bathy._fileName = "";
            this.jfc_bathy._filter = "";
            this.jfc_bathy._listLength = 25;
            this.jfc_bathy._selectedIndex = -1;
            this.jfc_bathy.Location = new System.Drawing.Point(55, 3);
            this.jfc_bathy.Name = "jfc_bathy";
            this.jfc_bathy.Size = new System.Drawing.Size(463, 21);
            this.jfc_bathy.TabIndex = 19;
            this.jfc_bathy._selectedIndexChanged += new System.EventHandler(this.jfc_bathy__selectedIndexChanged);
            // 
            // lblBathyfile
            // 
            this.lblBathyfile.AutoSize = true;
            this.lblBathyfile.Location = new System.Drawing.Point(6, 7);
            this.lblBathyfile.Name = "lblBathyfile";
            this.lblBathyfile.Size = new System.Drawing.Size(47, 13);
            this.lblBathyfile.TabIndex = 18;
            this.lblBathyfile.Text = "Bathyfile";
            // 
            // btnBathy_cancel
            // 
            this.btnBathy_cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBathy_cancel.Location = new System.Drawing.Point(588, 28);
            this.btnBathy_cancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnBathy_cancel.Name = "btnBathy_cancel";
            this.btnBathy_cancel.Size = new System.Drawing.Size(55, 20);
            this.btnBathy_cancel.TabIndex = 16;
            this.btnBathy_cancel.Text = "Cancel";
            this.btnBathy_cancel.UseVisualStyleBackColor = true;
            this.btnBathy_cancel.Click += new System.EventHandler(this.btnBathy_cancel_Click);
            // 
            // btnBathy_save
            // 
            this.btnBathy_save.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBathy_save.Location = new System.Drawing.Point(588, 4);
            this.btnBathy_save.Margin = new System.Windows.Forms.Padding(0);
            this.btnBathy_save.Name = "btnBathy_save";
            this.btnBathy_save.Size = new System.Drawing.Size(55, 20);
            this.btnBathy_save.TabIndex = 15;
            this.btnBathy_save.Text = "Save";
            this.btnBathy_save.UseVisualStyleBackColor = true;
            this.btnBathy_save.Click += new System.EventHandler(this.btnBathy_save_Click);
            // 
            // pnlPlotTools_editmesh
            // 
            this.pnlPlotTools_editmesh.Controls.Add(this.chbEditMeshAddBathy);
            this.pnlPlotTools_editmesh.Controls.Add(this.chbEditMeshAddCoast);
            this.pnlPlotTools_editmesh.Controls.Add(this.btnEditMesh_clearSel);
            this.pnlPlotTools_editmesh.Controls.Add(this.lblEditMesh_mode);
            this.pnlPlotTools_editmesh.Controls.Add(this.cmbEditMesh_mode);
            this.pnlPlotTools_editmesh.Controls.Add(this.btnEditMesh_Cancel);
            this.pnlPlotTools_editmesh.Controls.Add(this.btnEditMesh_save);
            this.pnlPlotTools_editmesh.Controls.Add(this.chbEditMeshAddAngles);
            this.pnlPlotTools_editmesh.Controls.Add(this.pnlEditMeshTria);
            this.pnlPlotTools_editmesh.Controls.Add(this.pnlEditMeshSection);
            this.pnlPlotTools_editmesh.Controls.Add(this.pnlEditMeshTools);
            this.pnlPlotTools_editmesh.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPlotTools_editmesh.Location = new System.Drawing.Point(0, 174);
            this.pnlPlotTools_editmesh.Name = "pnlPlotTools_editmesh";
            this.pnlPlotTools_editmesh.Size = new System.Drawing.Size(756, 51);
            this.pnlPlotTools_editmesh.TabIndex = 20;
            // 
            // chbEditMeshAddBathy
            // 
            this.chbEditMeshAddBathy.AutoSize = true;
            this.chbEditMeshAddBathy.Location = new System.Drawing.Point(135, 29);
            this.chbEditMeshAddBathy.Name = "chbEditMeshAddBathy";
            this.chbEditMeshAddBathy.Size = new System.Drawing.Size(53, 17);
            this.chbEditMeshAddBathy.TabIndex = 25;
            this.chbEditMeshAddBathy.Text = "Bathy";
            this.chbEditMeshAddBathy.UseVisualStyleBackColor = true;
            this.chbEditMeshAddBathy.CheckedChanged += new System.EventHandler(this.chbEditMeshAddBathy_CheckedChanged);
            // 
            // chbEditMeshAddCoast
            // 
            this.chbEditMeshAddCoast.AutoSize = true;
            this.chbEditMeshAddCoast.Location = new System.Drawing.Point(66, 29);
            this.chbEditMeshAddCoast.Name = "chbEditMeshAddCoast";
            this.chbEditMeshAddCoast.Size = new System.Drawing.Size(74, 17);
            this.chbEditMeshAddCoast.TabIndex = 21;
            this.chbEditMeshAddCoast.Text = "Coastlines";
            this.chbEditMeshAddCoast.UseVisualStyleBackColor = true;
            this.chbEditMeshAddCoast.CheckedChanged += new System.EventHandler(this.cbxEditMeshAddCoast_CheckedChanged);
            // 
            // btnEditMesh_clearSel
            // 
            this.btnEditMesh_clearSel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditMesh_clearSel.Location = new System.Drawing.Point(588, 4);
            this.btnEditMesh_clearSel.Margin = new System.Windows.Forms.Padding(0);
            this.btnEditMesh_clearSel.Name = "btnEditMesh_clearSel";
            this.btnEditMesh_clearSel.Size = new System.Drawing.Size(55, 20);
            this.btnEditMesh_clearSel.TabIndex = 20;
            this.btnEditMesh_clearSel.Text = "Clear";
            this.btnEditMesh_clearSel.UseVisualStyleBackColor = true;
            this.btnEditMesh_clearSel.Click += new System.EventHandler(this.btnEditMesh_clearSel_Click);
            // 
            // lblEditMesh_mode
            // 
            this.lblEditMesh_mode.AutoSize = true;
            this.lblEditMesh_mode.Location = new System.Drawing.Point(6, 8);
            this.lblEditMesh_mode.Name = "lblEditMesh_mode";
            this.lblEditMesh_mode.Size = new System.Drawing.Size(34, 13);
            this.lblEditMesh_mode.TabIndex = 18;
            this.lblEditMesh_mode.Text = "Mode";
            // 
            // cmbEditMesh_mode
            // 
            this.cmbEditMesh_mode.FormattingEnabled = true;
            this.cmbEditMesh_mode.Items.AddRange(new object[] {
            "delete",
            "add node",
            "add elem",
            "move node",
            "tesselate",
            "tools",
            "section",
            "move voronoi"});
            this.cmbEditMesh_mode.Location = new System.Drawing.Point(46, 5);
            this.cmbEditMesh_mode.Name = "cmbEditMesh_mode";
            this.cmbEditMesh_mode.Size = new System.Drawing.Size(96, 21);
            this.cmbEditMesh_mode.TabIndex = 17;
            this.cmbEditMesh_mode.SelectedIndexChanged += new System.EventHandler(this.cmbEditMesh_mode_SelectedIndexChanged);
            // 
            // btnEditMesh_Cancel
            // 
            this.btnEditMesh_Cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditMesh_Cancel.Location = new System.Drawing.Point(527, 4);
            this.btnEditMesh_Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnEditMesh_Cancel.Name = "btnEditMesh_Cancel";
            this.btnEditMesh_Cancel.Size = new System.Drawing.Size(55, 20);
            this.btnEditMesh_Cancel.TabIndex = 16;
            this.btnEditMesh_Cancel.Text = "Cancel";
            this.btnEditMesh_Cancel.UseVisualStyleBackColor = true;
            this.btnEditMesh_Cancel.Click += new System.EventHandler(this.btnEditMesh_Cancel_Click);
            // 
            // btnEditMesh_save
            // 
            this.btnEditMesh_save.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditMesh_save.Location = new System.Drawing.Point(526, 27);
            this.btnEditMesh_save.Margin = new System.Windows.Forms.Padding(0);
            this.btnEditMesh_save.Name = "btnEditMesh_save";
            this.btnEditMesh_save.Size = new System.Drawing.Size(55, 20);
            this.btnEditMesh_save.TabIndex = 15;
            this.btnEditMesh_save.Text = "Save";
            this.btnEditMesh_save.UseVisualStyleBackColor = true;
            this.btnEditMesh_save.Click += new System.EventHandler(this.btnEditMesh_save_Click);
            // 
            // chbEditMeshAddAngles
            // 
            this.chbEditMeshAddAngles.AutoSize = true;
            this.chbEditMeshAddAngles.Location = new System.Drawing.Point(9, 29);
            this.chbEditMeshAddAngles.Name = "chbEditMeshAddAngles";
            this.chbEditMeshAddAngles.Size = new System.Drawing.Size(58, 17);
            this.chbEditMeshAddAngles.TabIndex = 22;
            this.chbEditMeshAddAngles.Text = "Angles";
            this.chbEditMeshAddAngles.UseVisualStyleBackColor = true;
            this.chbEditMeshAddAngles.CheckedChanged += new System.EventHandler(this.chbEditMeshAddAngles_CheckedChanged);
            // 
            // pnlEditMeshTria
            // 
            this.pnlEditMeshTria.Controls.Add(this.lblEditMeshTriaOpt);
            this.pnlEditMeshTria.Controls.Add(this.txtEditMeshTriaOpt);
            this.pnlEditMeshTria.Controls.Add(this.btnEditMeshTria_addIsland);
            this.pnlEditMeshTria.Controls.Add(this.btnEditMeshTria_addLand);
            this.pnlEditMeshTria.Controls.Add(this.btnEditMeshTria);
            this.pnlEditMeshTria.Controls.Add(this.lblEditMeshTria);
            this.pnlEditMeshTria.Controls.Add(this.cmbEditMeshTria);
            this.pnlEditMeshTria.Location = new System.Drawing.Point(232, 0);
            this.pnlEditMeshTria.Name = "pnlEditMeshTria";
            this.pnlEditMeshTria.Size = new System.Drawing.Size(292, 49);
            this.pnlEditMeshTria.TabIndex = 19;
            // 
            // lblEditMeshTriaOpt
            // 
            this.lblEditMeshTriaOpt.AutoSize = true;
            this.lblEditMeshTriaOpt.Location = new System.Drawing.Point(191, 8);
            this.lblEditMeshTriaOpt.Name = "lblEditMeshTriaOpt";
            this.lblEditMeshTriaOpt.Size = new System.Drawing.Size(73, 13);
            this.lblEditMeshTriaOpt.TabIndex = 25;
            this.lblEditMeshTriaOpt.Text = "jigsaw options";
            // 
            // txtEditMeshTriaOpt
            // 
            this.txtEditMeshTriaOpt.Location = new System.Drawing.Point(189, 27);
            this.txtEditMeshTriaOpt.Name = "txtEditMeshTriaOpt";
            this.txtEditMeshTriaOpt.Size = new System.Drawing.Size(100, 20);
            this.txtEditMeshTriaOpt.TabIndex = 24;
            this.txtEditMeshTriaOpt.MouseEnter += new System.EventHandler(this.txtEditMeshTriaOpt_MouseEnter);
            // 
            // btnEditMeshTria_addIsland
            // 
            this.btnEditMeshTria_addIsland.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditMeshTria_addIsland.Location = new System.Drawing.Point(11, 27);
            this.btnEditMeshTria_addIsland.Margin = new System.Windows.Forms.Padding(0);
            this.btnEditMeshTria_addIsland.Name = "btnEditMeshTria_addIsland";
            this.btnEditMeshTria_addIsland.Size = new System.Drawing.Size(55, 20);
            this.btnEditMeshTria_addIsland.TabIndex = 23;
            this.btnEditMeshTria_addIsland.Text = "+Island";
            this.btnEditMeshTria_addIsland.UseVisualStyleBackColor = true;
            this.btnEditMeshTria_addIsland.Click += new System.EventHandler(this.btnEditMeshTria_addIsland_Click);
            // 
            // btnEditMeshTria_addLand
            // 
            this.btnEditMeshTria_addLand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditMeshTria_addLand.Location = new System.Drawing.Point(71, 27);
            this.btnEditMeshTria_addLand.Margin = new System.Windows.Forms.Padding(0);
            this.btnEditMeshTria_addLand.Name = "btnEditMeshTria_addLand";
            this.btnEditMeshTria_addLand.Size = new System.Drawing.Size(55, 20);
            this.btnEditMeshTria_addLand.TabIndex = 22;
            this.btnEditMeshTria_addLand.Text = "+Land";
            this.btnEditMeshTria_addLand.UseVisualStyleBackColor = true;
            this.btnEditMeshTria_addLand.Click += new System.EventHandler(this.btnEditMeshTria_addLand_Click);
            // 
            // btnEditMeshTria
            // 
            this.btnEditMeshTria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditMeshTria.Location = new System.Drawing.Point(130, 27);
            this.btnEditMeshTria.Margin = new System.Windows.Forms.Padding(0);
            this.btnEditMeshTria.Name = "btnEditMeshTria";
            this.btnEditMeshTria.Size = new System.Drawing.Size(55, 20);
            this.btnEditMeshTria.TabIndex = 21;
            this.btnEditMeshTria.Text = "jigsaw";
            this.btnEditMeshTria.UseVisualStyleBackColor = true;
            this.btnEditMeshTria.Click += new System.EventHandler(this.btnEditMeshTria_Click);
            // 
            // lblEditMeshTria
            // 
            this.lblEditMeshTria.AutoSize = true;
            this.lblEditMeshTria.Location = new System.Drawing.Point(8, 8);
            this.lblEditMeshTria.Name = "lblEditMeshTria";
            this.lblEditMeshTria.Size = new System.Drawing.Size(26, 13);
            this.lblEditMeshTria.TabIndex = 20;
            this.lblEditMeshTria.Text = "poly";
            // 
            // cmbEditMeshTria
            // 
            this.cmbEditMeshTria.FormattingEnabled = true;
            this.cmbEditMeshTria.Location = new System.Drawing.Point(40, 3);
            this.cmbEditMeshTria.Name = "cmbEditMeshTria";
            this.cmbEditMeshTria.Size = new System.Drawing.Size(145, 21);
            this.cmbEditMeshTria.TabIndex = 19;
            this.cmbEditMeshTria.SelectedIndexChanged += new System.EventHandler(this.cmbEditMeshTria_SelectedIndexChanged);
            this.cmbEditMeshTria.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbEditMeshTria_KeyDown);
            // 
            // pnlEditMeshSection
            // 
            this.pnlEditMeshSection.Controls.Add(this.lblEditMeshSectionNWidth);
            this.pnlEditMeshSection.Controls.Add(this.txtEditMeshSectionNWidth);
            this.pnlEditMeshSection.Controls.Add(this.lblEditMeshSectionNLength);
            this.pnlEditMeshSection.Controls.Add(this.txtEditMeshSectionNLength);
            this.pnlEditMeshSection.Controls.Add(this.lblEditMeshSectionSWidth);
            this.pnlEditMeshSection.Controls.Add(this.btnEditMeshSectionGo);
            this.pnlEditMeshSection.Controls.Add(this.txtEditMeshSectionSWidth);
            this.pnlEditMeshSection.Location = new System.Drawing.Point(232, 0);
            this.pnlEditMeshSection.Name = "pnlEditMeshSection";
            this.pnlEditMeshSection.Size = new System.Drawing.Size(292, 49);
            this.pnlEditMeshSection.TabIndex = 24;
            // 
            // lblEditMeshSectionNWidth
            // 
            this.lblEditMeshSectionNWidth.AutoSize = true;
            this.lblEditMeshSectionNWidth.Location = new System.Drawing.Point(7, 29);
            this.lblEditMeshSectionNWidth.Name = "lblEditMeshSectionNWidth";
            this.lblEditMeshSectionNWidth.Size = new System.Drawing.Size(41, 13);
            this.lblEditMeshSectionNWidth.TabIndex = 26;
            this.lblEditMeshSectionNWidth.Text = "nWidth";
            // 
            // txtEditMeshSectionNWidth
            // 
            this.txtEditMeshSectionNWidth.Location = new System.Drawing.Point(71, 26);
            this.txtEditMeshSectionNWidth.Name = "txtEditMeshSectionNWidth";
            this.txtEditMeshSectionNWidth.Size = new System.Drawing.Size(58, 20);
            this.txtEditMeshSectionNWidth.TabIndex = 25;
            this.txtEditMeshSectionNWidth.Text = "1";
            this.txtEditMeshSectionNWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblEditMeshSectionNLength
            // 
            this.lblEditMeshSectionNLength.AutoSize = true;
            this.lblEditMeshSectionNLength.Location = new System.Drawing.Point(7, 7);
            this.lblEditMeshSectionNLength.Name = "lblEditMeshSectionNLength";
            this.lblEditMeshSectionNLength.Size = new System.Drawing.Size(46, 13);
            this.lblEditMeshSectionNLength.TabIndex = 24;
            this.lblEditMeshSectionNLength.Text = "nLength";
            // 
            // txtEditMeshSectionNLength
            // 
            this.txtEditMeshSectionNLength.Location = new System.Drawing.Point(71, 4);
            this.txtEditMeshSectionNLength.Name = "txtEditMeshSectionNLength";
            this.txtEditMeshSectionNLength.Size = new System.Drawing.Size(58, 20);
            this.txtEditMeshSectionNLength.TabIndex = 23;
            this.txtEditMeshSectionNLength.Text = "100";
            this.txtEditMeshSectionNLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblEditMeshSectionSWidth
            // 
            this.lblEditMeshSectionSWidth.AutoSize = true;
            this.lblEditMeshSectionSWidth.Location = new System.Drawing.Point(164, 7);
            this.lblEditMeshSectionSWidth.Name = "lblEditMeshSectionSWidth";
            this.lblEditMeshSectionSWidth.Size = new System.Drawing.Size(62, 13);
            this.lblEditMeshSectionSWidth.TabIndex = 22;
            this.lblEditMeshSectionSWidth.Text = "Scale width";
            // 
            // btnEditMeshSectionGo
            // 
            this.btnEditMeshSectionGo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditMeshSectionGo.Location = new System.Drawing.Point(231, 27);
            this.btnEditMeshSectionGo.Margin = new System.Windows.Forms.Padding(0);
            this.btnEditMeshSectionGo.Name = "btnEditMeshSectionGo";
            this.btnEditMeshSectionGo.Size = new System.Drawing.Size(55, 20);
            this.btnEditMeshSectionGo.TabIndex = 21;
            this.btnEditMeshSectionGo.Text = "Go";
            this.btnEditMeshSectionGo.UseVisualStyleBackColor = true;
            this.btnEditMeshSectionGo.Click += new System.EventHandler(this.btnEditMeshSectionGo_Click);
            // 
            // txtEditMeshSectionSWidth
            // 
            this.txtEditMeshSectionSWidth.Location = new System.Drawing.Point(228, 4);
            this.txtEditMeshSectionSWidth.Name = "txtEditMeshSectionSWidth";
            this.txtEditMeshSectionSWidth.Size = new System.Drawing.Size(58, 20);
            this.txtEditMeshSectionSWidth.TabIndex = 0;
            this.txtEditMeshSectionSWidth.Text = "-1";
            this.txtEditMeshSectionSWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pnlEditMeshTools
            // 
            this.pnlEditMeshTools.Controls.Add(this.txtEditMeshArgs);
            this.pnlEditMeshTools.Controls.Add(this.lblEditMeshArgs);
            this.pnlEditMeshTools.Controls.Add(this.EditMeshToolsGo);
            this.pnlEditMeshTools.Controls.Add(this.lblEditMeshTools);
            this.pnlEditMeshTools.Controls.Add(this.cmbEditMeshTools);
            this.pnlEditMeshTools.Location = new System.Drawing.Point(232, 0);
            this.pnlEditMeshTools.Name = "pnlEditMeshTools";
            this.pnlEditMeshTools.Size = new System.Drawing.Size(292, 49);
            this.pnlEditMeshTools.TabIndex = 23;
            // 
            // txtEditMeshArgs
            // 
            this.txtEditMeshArgs.Location = new System.Drawing.Point(71, 27);
            this.txtEditMeshArgs.Name = "txtEditMeshArgs";
            this.txtEditMeshArgs.Size = new System.Drawing.Size(114, 20);
            this.txtEditMeshArgs.TabIndex = 23;
            // 
            // lblEditMeshArgs
            // 
            this.lblEditMeshArgs.AutoSize = true;
            this.lblEditMeshArgs.Location = new System.Drawing.Point(8, 30);
            this.lblEditMeshArgs.Name = "lblEditMeshArgs";
            this.lblEditMeshArgs.Size = new System.Drawing.Size(57, 13);
            this.lblEditMeshArgs.TabIndex = 22;
            this.lblEditMeshArgs.Text = "Arguments";
            // 
            // EditMeshToolsGo
            // 
            this.EditMeshToolsGo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EditMeshToolsGo.Location = new System.Drawing.Point(196, 4);
            this.EditMeshToolsGo.Margin = new System.Windows.Forms.Padding(0);
            this.EditMeshToolsGo.Name = "EditMeshToolsGo";
            this.EditMeshToolsGo.Size = new System.Drawing.Size(55, 20);
            this.EditMeshToolsGo.TabIndex = 21;
            this.EditMeshToolsGo.Text = "Run";
            this.EditMeshToolsGo.UseVisualStyleBackColor = true;
            this.EditMeshToolsGo.Click += new System.EventHandler(this.EditMeshToolsGo_Click);
            // 
            // lblEditMeshTools
            // 
            this.lblEditMeshTools.AutoSize = true;
            this.lblEditMeshTools.Location = new System.Drawing.Point(8, 8);
            this.lblEditMeshTools.Name = "lblEditMeshTools";
            this.lblEditMeshTools.Size = new System.Drawing.Size(28, 13);
            this.lblEditMeshTools.TabIndex = 20;
            this.lblEditMeshTools.Text = "Tool";
            // 
            // cmbEditMeshTools
            // 
            this.cmbEditMeshTools.FormattingEnabled = true;
            this.cmbEditMeshTools.Items.AddRange(new object[] {
            "Center tri nodes",
            "Remove tri 4 elems",
            "Renumber nodes",
            "Draw nodes toward node",
            "Empty mesh"});
            this.cmbEditMeshTools.Location = new System.Drawing.Point(40, 3);
            this.cmbEditMeshTools.Name = "cmbEditMeshTools";
            this.cmbEditMeshTools.Size = new System.Drawing.Size(145, 21);
            this.cmbEditMeshTools.TabIndex = 19;
            this.cmbEditMeshTools.SelectedIndexChanged += new System.EventHandler(this.cmbEditMeshTools_SelectedIndexChanged);
            // 
            // pnlPlotTools_area
            // 
            this.pnlPlotTools_area.Controls.Add(this.txtPAVelArrowScale);
            this.pnlPlotTools_area.Controls.Add(this.cbPAVelArrows);
            this.pnlPlotTools_area.Controls.Add(this.cbPAShowValues);
            this.pnlPlotTools_area.Controls.Add(this.btnPAReset);
            this.pnlPlotTools_area.Controls.Add(this.btnPAAutoZScale);
            this.pnlPlotTools_area.Controls.Add(this.cbPAOutline);
            this.pnlPlotTools_area.Controls.Add(this.btnPARefresh);
            this.pnlPlotTools_area.Controls.Add(this.txtPAZTo);
            this.pnlPlotTools_area.Controls.Add(this.lblPAZTo);
            this.pnlPlotTools_area.Controls.Add(this.txtPAZFrom);
            this.pnlPlotTools_area.Controls.Add(this.lblPAZFrom);
            this.pnlPlotTools_area.Controls.Add(this.cmbPAColors);
            this.pnlPlotTools_area.Controls.Add(this.lblPAPalette);
            this.pnlPlotTools_area.Controls.Add(this.lblPALayer);
            this.pnlPlotTools_area.Controls.Add(this.lblPATimestep);
            this.pnlPlotTools_area.Controls.Add(this.jdnPALayer);
            this.pnlPlotTools_area.Controls.Add(this.jdnPATimestep);
            this.pnlPlotTools_area.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPlotTools_area.Location = new System.Drawing.Point(0, 225);
            this.pnlPlotTools_area.Margin = new System.Windows.Forms.Padding(0);
            this.pnlPlotTools_area.Name = "pnlPlotTools_area";
            this.pnlPlotTools_area.Size = new System.Drawing.Size(756, 48);
            this.pnlPlotTools_area.TabIndex = 13;
            // 
            // txtPAVelArrowScale
            // 
            this.txtPAVelArrowScale.CausesValidation = false;
            this.txtPAVelArrowScale.Location = new System.Drawing.Point(398, 24);
            this.txtPAVelArrowScale.Name = "txtPAVelArrowScale";
            this.txtPAVelArrowScale.Size = new System.Drawing.Size(35, 20);
            this.txtPAVelArrowScale.TabIndex = 22;
            this.txtPAVelArrowScale.Text = "500";
            this.txtPAVelArrowScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cbPAVelArrows
            // 
            this.cbPAVelArrows.AutoSize = true;
            this.cbPAVelArrows.Enabled = false;
            this.cbPAVelArrows.Location = new System.Drawing.Point(286, 28);
            this.cbPAVelArrows.Name = "cbPAVelArrows";
            this.cbPAVelArrows.Size = new System.Drawing.Size(115, 17);
            this.cbPAVelArrows.TabIndex = 20;
            this.cbPAVelArrows.Text = "Vel. Arrows. Scale:";
            this.cbPAVelArrows.UseVisualStyleBackColor = true;
            // 
            // cbPAShowValues
            // 
            this.cbPAShowValues.AutoSize = true;
            this.cbPAShowValues.Location = new System.Drawing.Point(199, 27);
            this.cbPAShowValues.Name = "cbPAShowValues";
            this.cbPAShowValues.Size = new System.Drawing.Size(87, 17);
            this.cbPAShowValues.TabIndex = 19;
            this.cbPAShowValues.Text = "Show values";
            this.cbPAShowValues.UseVisualStyleBackColor = true;
            this.cbPAShowValues.CheckedChanged += new System.EventHandler(this.cbPAShowValues_CheckedChanged);
            // 
            // btnPAReset
            // 
            this.btnPAReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPAReset.Location = new System.Drawing.Point(588, 26);
            this.btnPAReset.Margin = new System.Windows.Forms.Padding(0);
            this.btnPAReset.Name = "btnPAReset";
            this.btnPAReset.Size = new System.Drawing.Size(55, 20);
            this.btnPAReset.TabIndex = 18;
            this.btnPAReset.Text = "Reset";
            this.btnPAReset.UseVisualStyleBackColor = true;
            this.btnPAReset.Click += new System.EventHandler(this.btnPAReset_Click);
            // 
            // btnPAAutoZScale
            // 
            this.btnPAAutoZScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPAAutoZScale.Location = new System.Drawing.Point(526, 26);
            this.btnPAAutoZScale.Margin = new System.Windows.Forms.Padding(0);
            this.btnPAAutoZScale.Name = "btnPAAutoZScale";
            this.btnPAAutoZScale.Size = new System.Drawing.Size(55, 20);
            this.btnPAAutoZScale.TabIndex = 17;
            this.btnPAAutoZScale.Text = "Auto Z";
            this.btnPAAutoZScale.UseVisualStyleBackColor = true;
            this.btnPAAutoZScale.Click += new System.EventHandler(this.btnPAAutoZScale_Click);
            // 
            // cbPAOutline
            // 
            this.cbPAOutline.AutoSize = true;
            this.cbPAOutline.Checked = true;
            this.cbPAOutline.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPAOutline.Location = new System.Drawing.Point(135, 27);
            this.cbPAOutline.Name = "cbPAOutline";
            this.cbPAOutline.Size = new System.Drawing.Size(59, 17);
            this.cbPAOutline.TabIndex = 16;
            this.cbPAOutline.Text = "Outline";
            this.cbPAOutline.UseVisualStyleBackColor = true;
            this.cbPAOutline.CheckedChanged += new System.EventHandler(this.cbPAOutline_CheckedChanged);
            // 
            // btnPARefresh
            // 
            this.btnPARefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPARefresh.Location = new System.Drawing.Point(588, 2);
            this.btnPARefresh.Margin = new System.Windows.Forms.Padding(0);
            this.btnPARefresh.Name = "btnPARefresh";
            this.btnPARefresh.Size = new System.Drawing.Size(55, 20);
            this.btnPARefresh.TabIndex = 12;
            this.btnPARefresh.Text = "Refresh";
            this.btnPARefresh.UseVisualStyleBackColor = true;
            this.btnPARefresh.Click += new System.EventHandler(this.doRefresh);
            // 
            // txtPAZTo
            // 
            this.txtPAZTo.Location = new System.Drawing.Point(546, 2);
            this.txtPAZTo.Name = "txtPAZTo";
            this.txtPAZTo.Size = new System.Drawing.Size(35, 20);
            this.txtPAZTo.TabIndex = 11;
            this.txtPAZTo.Text = "30";
            // 
            // lblPAZTo
            // 
            this.lblPAZTo.AutoSize = true;
            this.lblPAZTo.Location = new System.Drawing.Point(524, 7);
            this.lblPAZTo.Name = "lblPAZTo";
            this.lblPAZTo.Size = new System.Drawing.Size(16, 13);
            this.lblPAZTo.TabIndex = 10;
            this.lblPAZTo.Text = "to";
            // 
            // txtPAZFrom
            // 
            this.txtPAZFrom.Location = new System.Drawing.Point(483, 2);
            this.txtPAZFrom.Name = "txtPAZFrom";
            this.txtPAZFrom.Size = new System.Drawing.Size(35, 20);
            this.txtPAZFrom.TabIndex = 9;
            this.txtPAZFrom.Text = "0";
            // 
            // lblPAZFrom
            // 
            this.lblPAZFrom.AutoSize = true;
            this.lblPAZFrom.Location = new System.Drawing.Point(441, 7);
            this.lblPAZFrom.Name = "lblPAZFrom";
            this.lblPAZFrom.Size = new System.Drawing.Size(37, 13);
            this.lblPAZFrom.TabIndex = 8;
            this.lblPAZFrom.Text = "Z from";
            // 
            // cmbPAColors
            // 
            this.cmbPAColors.FormattingEnabled = true;
            this.cmbPAColors.Location = new System.Drawing.Point(52, 25);
            this.cmbPAColors.Name = "cmbPAColors";
            this.cmbPAColors.Size = new System.Drawing.Size(62, 21);
            this.cmbPAColors.TabIndex = 7;
            // 
            // lblPAPalette
            // 
            this.lblPAPalette.AutoSize = true;
            this.lblPAPalette.Location = new System.Drawing.Point(3, 28);
            this.lblPAPalette.Name = "lblPAPalette";
            this.lblPAPalette.Size = new System.Drawing.Size(40, 13);
            this.lblPAPalette.TabIndex = 6;
            this.lblPAPalette.Text = "Palette";
            // 
            // lblPALayer
            // 
            this.lblPALayer.AutoSize = true;
            this.lblPALayer.Location = new System.Drawing.Point(233, 5);
            this.lblPALayer.Name = "lblPALayer";
            this.lblPALayer.Size = new System.Drawing.Size(33, 13);
            this.lblPALayer.TabIndex = 5;
            this.lblPALayer.Text = "Layer";
            this.lblPALayer.Click += new System.EventHandler(this.lblPALayer_Click);
            // 
            // lblPATimestep
            // 
            this.lblPATimestep.AutoSize = true;
            this.lblPATimestep.Location = new System.Drawing.Point(3, 5);
            this.lblPATimestep.Name = "lblPATimestep";
            this.lblPATimestep.Size = new System.Drawing.Size(50, 13);
            this.lblPATimestep.TabIndex = 4;
            this.lblPATimestep.Text = "Timestep";
            // 
            // jdnPALayer
            // 
            this.jdnPALayer._base = 0;
            this.jdnPALayer._Index = 0;
            this.jdnPALayer._Length = 0;
            this.jdnPALayer._textType = 0;
            this.jdnPALayer.Location = new System.Drawing.Point(265, 3);
            this.jdnPALayer.Name = "jdnPALayer";
            this.jdnPALayer.Size = new System.Drawing.Size(158, 20);
            this.jdnPALayer.TabIndex = 3;
            this.jdnPALayer._indexChanged += new JCtrl.JDataNavigator.indexChangeHndl(this.jdnLayer__indexChanged);
            // 
            // jdnPATimestep
            // 
            this.jdnPATimestep._base = 0;
            this.jdnPATimestep._Index = 0;
            this.jdnPATimestep._Length = 0;
            this.jdnPATimestep._textType = 0;
            this.jdnPATimestep.Location = new System.Drawing.Point(52, 3);
            this.jdnPATimestep.Name = "jdnPATimestep";
            this.jdnPATimestep.Size = new System.Drawing.Size(175, 20);
            this.jdnPATimestep.TabIndex = 0;
            this.jdnPATimestep._indexChanged += new JCtrl.JDataNavigator.indexChangeHndl(this.jdnTimestep__indexChanged);
            // 
            // pnlPlotTools_pt
            // 
            this.pnlPlotTools_pt.Controls.Add(this.chbpt_shownames);
            this.pnlPlotTools_pt.Controls.Add(this.lblpt_info);
            this.pnlPlotTools_pt.Controls.Add(this.btnpt_save);
            this.pnlPlotTools_pt.Controls.Add(this.txtpt_name);
            this.pnlPlotTools_pt.Controls.Add(this.lblpt_name);
            this.pnlPlotTools_pt.Controls.Add(this.txtpt_lat);
            this.pnlPlotTools_pt.Controls.Add(this.lblpt_lat);
            this.pnlPlotTools_pt.Controls.Add(this.txtpt_lon);
            this.pnlPlotTools_pt.Controls.Add(this.lstpt_pts);
            this.pnlPlotTools_pt.Controls.Add(this.lblpt_lon);
            this.pnlPlotTools_pt.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPlotTools_pt.Location = new System.Drawing.Point(0, 273);
            this.pnlPlotTools_pt.Margin = new System.Windows.Forms.Padding(0);
            this.pnlPlotTools_pt.Name = "pnlPlotTools_pt";
            this.pnlPlotTools_pt.Size = new System.Drawing.Size(756, 48);
            this.pnlPlotTools_pt.TabIndex = 19;
            // 
            // chbpt_shownames
            // 
            this.chbpt_shownames.AutoSize = true;
            this.chbpt_shownames.Location = new System.Drawing.Point(402, 22);
            this.chbpt_shownames.Name = "chbpt_shownames";
            this.chbpt_shownames.Size = new System.Drawing.Size(85, 17);
            this.chbpt_shownames.TabIndex = 21;
            this.chbpt_shownames.Text = "show names";
            this.chbpt_shownames.UseVisualStyleBackColor = true;
            this.chbpt_shownames.CheckedChanged += new System.EventHandler(this.chbpt_shownames_CheckedChanged);
            // 
            // lblpt_info
            // 
            this.lblpt_info.AutoSize = true;
            this.lblpt_info.Location = new System.Drawing.Point(341, 7);
            this.lblpt_info.Name = "lblpt_info";
            this.lblpt_info.Size = new System.Drawing.Size(24, 13);
            this.lblpt_info.TabIndex = 20;
            this.lblpt_info.Text = "info";
            // 
            // btnpt_save
            // 
            this.btnpt_save.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnpt_save.Location = new System.Drawing.Point(344, 22);
            this.btnpt_save.Margin = new System.Windows.Forms.Padding(0);
            this.btnpt_save.Name = "btnpt_save";
            this.btnpt_save.Size = new System.Drawing.Size(55, 20);
            this.btnpt_save.TabIndex = 19;
            this.btnpt_save.Text = "Save";
            this.btnpt_save.UseVisualStyleBackColor = true;
            this.btnpt_save.Click += new System.EventHandler(this.btnpt_save_Click);
            // 
            // txtpt_name
            // 
            this.txtpt_name.Location = new System.Drawing.Point(272, 23);
            this.txtpt_name.Name = "txtpt_name";
            this.txtpt_name.Size = new System.Drawing.Size(67, 20);
            this.txtpt_name.TabIndex = 11;
            // 
            // lblpt_name
            // 
            this.lblpt_name.AutoSize = true;
            this.lblpt_name.Location = new System.Drawing.Point(277, 7);
            this.lblpt_name.Name = "lblpt_name";
            this.lblpt_name.Size = new System.Drawing.Size(35, 13);
            this.lblpt_name.TabIndex = 10;
            this.lblpt_name.Text = "Name";
            // 
            // txtpt_lat
            // 
            this.txtpt_lat.Location = new System.Drawing.Point(199, 23);
            this.txtpt_lat.Name = "txtpt_lat";
            this.txtpt_lat.Size = new System.Drawing.Size(67, 20);
            this.txtpt_lat.TabIndex = 9;
            // 
            // lblpt_lat
            // 
            this.lblpt_lat.AutoSize = true;
            this.lblpt_lat.Location = new System.Drawing.Point(204, 7);
            this.lblpt_lat.Name = "lblpt_lat";
            this.lblpt_lat.Size = new System.Drawing.Size(22, 13);
            this.lblpt_lat.TabIndex = 8;
            this.lblpt_lat.Text = "Lat";
            // 
            // txtpt_lon
            // 
            this.txtpt_lon.Location = new System.Drawing.Point(127, 23);
            this.txtpt_lon.Name = "txtpt_lon";
            this.txtpt_lon.Size = new System.Drawing.Size(67, 20);
            this.txtpt_lon.TabIndex = 7;
            // 
            // lstpt_pts
            // 
            this.lstpt_pts.FormattingEnabled = true;
            this.lstpt_pts.Location = new System.Drawing.Point(6, 0);
            this.lstpt_pts.Name = "lstpt_pts";
            this.lstpt_pts.Size = new System.Drawing.Size(120, 43);
            this.lstpt_pts.TabIndex = 6;
            this.lstpt_pts.SelectedIndexChanged += new System.EventHandler(this.lstpt_pts_SelectedIndexChanged);
            this.lstpt_pts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstpt_pts_KeyDown);
            this.lstpt_pts.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lstpt_pts_KeyPress);
            // 
            // lblpt_lon
            // 
            this.lblpt_lon.AutoSize = true;
            this.lblpt_lon.Location = new System.Drawing.Point(132, 7);
            this.lblpt_lon.Name = "lblpt_lon";
            this.lblpt_lon.Size = new System.Drawing.Size(25, 13);
            this.lblpt_lon.TabIndex = 5;
            this.lblpt_lon.Text = "Lon";
            // 
            // pnlPlotTools_mesh
            // 
            this.pnlPlotTools_mesh.Controls.Add(this.chbmesh_bndno);
            this.pnlPlotTools_mesh.Controls.Add(this.btnMesh_find);
            this.pnlPlotTools_mesh.Controls.Add(this.txtMesh_find);
            this.pnlPlotTools_mesh.Controls.Add(this.cmbMesh_find);
            this.pnlPlotTools_mesh.Controls.Add(this.lblMesh_find);
            this.pnlPlotTools_mesh.Controls.Add(this.chbmesh_voronoi);
            this.pnlPlotTools_mesh.Controls.Add(this.chbmesh_vfno);
            this.pnlPlotTools_mesh.Controls.Add(this.chbmesh_nodeno);
            this.pnlPlotTools_mesh.Controls.Add(this.chbmesh_elemno);
            this.pnlPlotTools_mesh.Controls.Add(this.btnMeshReset);
            this.pnlPlotTools_mesh.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPlotTools_mesh.Location = new System.Drawing.Point(0, 321);
            this.pnlPlotTools_mesh.Name = "pnlPlotTools_mesh";
            this.pnlPlotTools_mesh.Size = new System.Drawing.Size(756, 28);
            this.pnlPlotTools_mesh.TabIndex = 18;
            // 
            // btnMesh_find
            // 
            this.btnMesh_find.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMesh_find.Location = new System.Drawing.Point(451, 3);
            this.btnMesh_find.Margin = new System.Windows.Forms.Padding(0);
            this.btnMesh_find.Name = "btnMesh_find";
            this.btnMesh_find.Size = new System.Drawing.Size(55, 20);
            this.btnMesh_find.TabIndex = 22;
            this.btnMesh_find.Text = "Find";
            this.btnMesh_find.UseVisualStyleBackColor = true;
            this.btnMesh_find.Click += new System.EventHandler(this.btnMesh_find_Click);
            // 
            // txtMesh_find
            // 
            this.txtMesh_find.Location = new System.Drawing.Point(412, 2);
            this.txtMesh_find.Name = "txtMesh_find";
            this.txtMesh_find.Size = new System.Drawing.Size(36, 20);
            this.txtMesh_find.TabIndex = 21;
            this.txtMesh_find.Text = "0";
            // 
            // cmbMesh_find
            // 
            this.cmbMesh_find.FormattingEnabled = true;
            this.cmbMesh_find.Items.AddRange(new object[] {
            "Elem",
            "Node",
            "Face"});
            this.cmbMesh_find.Location = new System.Drawing.Point(344, 2);
            this.cmbMesh_find.Name = "cmbMesh_find";
            this.cmbMesh_find.Size = new System.Drawing.Size(62, 21);
            this.cmbMesh_find.TabIndex = 20;
            // 
            // lblMesh_find
            // 
            this.lblMesh_find.AutoSize = true;
            this.lblMesh_find.Location = new System.Drawing.Point(312, 6);
            this.lblMesh_find.Name = "lblMesh_find";
            this.lblMesh_find.Size = new System.Drawing.Size(27, 13);
            this.lblMesh_find.TabIndex = 19;
            this.lblMesh_find.Text = "Find";
            // 
            // chbmesh_voronoi
            // 
            this.chbmesh_voronoi.AutoSize = true;
            this.chbmesh_voronoi.Location = new System.Drawing.Point(189, 4);
            this.chbmesh_voronoi.Name = "chbmesh_voronoi";
            this.chbmesh_voronoi.Size = new System.Drawing.Size(62, 17);
            this.chbmesh_voronoi.TabIndex = 18;
            this.chbmesh_voronoi.Text = "Voronoi";
            this.chbmesh_voronoi.UseVisualStyleBackColor = true;
            this.chbmesh_voronoi.CheckedChanged += new System.EventHandler(this.doRefresh);
            // 
            // chbmesh_vfno
            // 
            this.chbmesh_vfno.AutoSize = true;
            this.chbmesh_vfno.Location = new System.Drawing.Point(127, 4);
            this.chbmesh_vfno.Name = "chbmesh_vfno";
            this.chbmesh_vfno.Size = new System.Drawing.Size(64, 17);
            this.chbmesh_vfno.TabIndex = 17;
            this.chbmesh_vfno.Text = "FaceNo";
            this.chbmesh_vfno.UseVisualStyleBackColor = true;
            this.chbmesh_vfno.CheckedChanged += new System.EventHandler(this.doRefresh);
            // 
            // chbmesh_nodeno
            // 
            this.chbmesh_nodeno.AutoSize = true;
            this.chbmesh_nodeno.Location = new System.Drawing.Point(66, 4);
            this.chbmesh_nodeno.Name = "chbmesh_nodeno";
            this.chbmesh_nodeno.Size = new System.Drawing.Size(66, 17);
            this.chbmesh_nodeno.TabIndex = 16;
            this.chbmesh_nodeno.Text = "NodeNo";
            this.chbmesh_nodeno.UseVisualStyleBackColor = true;
            this.chbmesh_nodeno.CheckedChanged += new System.EventHandler(this.doRefresh);
            // 
            // chbmesh_elemno
            // 
            this.chbmesh_elemno.AutoSize = true;
            this.chbmesh_elemno.Location = new System.Drawing.Point(6, 4);
            this.chbmesh_elemno.Name = "chbmesh_elemno";
            this.chbmesh_elemno.Size = new System.Drawing.Size(63, 17);
            this.chbmesh_elemno.TabIndex = 15;
            this.chbmesh_elemno.Text = "ElemNo";
            this.chbmesh_elemno.UseVisualStyleBackColor = true;
            this.chbmesh_elemno.CheckedChanged += new System.EventHandler(this.doRefresh);
            // 
            // btnMeshReset
            // 
            this.btnMeshReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMeshReset.Location = new System.Drawing.Point(526, 3);
            this.btnMeshReset.Margin = new System.Windows.Forms.Padding(0);
            this.btnMeshReset.Name = "btnMeshReset";
            this.btnMeshReset.Size = new System.Drawing.Size(55, 20);
            this.btnMeshReset.TabIndex = 14;
            this.btnMeshReset.Text = "Reset";
            this.btnMeshReset.UseVisualStyleBackColor = true;
            this.btnMeshReset.Click += new System.EventHandler(this.doReset);
            // 
            // pnlPlotTool_AreaSec
            // 
            this.pnlPlotTool_AreaSec.Controls.Add(this.lblSec_SecPoints);
            this.pnlPlotTool_AreaSec.Controls.Add(this.jfcSecPoints);
            this.pnlPlotTool_AreaSec.Controls.Add(this.btnSecCancel);
            this.pnlPlotTool_AreaSec.Controls.Add(this.btnSecOk);
            this.pnlPlotTool_AreaSec.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPlotTool_AreaSec.Location = new System.Drawing.Point(0, 349);
            this.pnlPlotTool_AreaSec.Name = "pnlPlotTool_AreaSec";
            this.pnlPlotTool_AreaSec.Size = new System.Drawing.Size(756, 26);
            this.pnlPlotTool_AreaSec.TabIndex = 16;
            // 
            // lblSec_SecPoints
            // 
            this.lblSec_SecPoints.AutoSize = true;
            this.lblSec_SecPoints.Location = new System.Drawing.Point(113, 7);
            this.lblSec_SecPoints.Name = "lblSec_SecPoints";
            this.lblSec_SecPoints.Size = new System.Drawing.Size(43, 13);
            this.lblSec_SecPoints.TabIndex = 17;
            this.lblSec_SecPoints.Text = "Section";
            // 
            // jfcSecPoints
            // 
            this.jfcSecPoints._dialogType = JCtrl.JFileCmb.JDialogType.noDialog;
            this.jfcSecPoints._fileName = "";
            this.jfcSecPoints._filter = "";
            this.jfcSecPoints._listLength = 25;
            this.jfcSecPoints._selectedIndex = -1;
            this.jfcSecPoints.Location = new System.Drawing.Point(169, 3);
            this.jfcSecPoints.Name = "jfcSecPoints";
            this.jfcSecPoints.Size = new System.Drawing.Size(357, 21);
            this.jfcSecPoints.TabIndex = 16;
            this.jfcSecPoints._selectedIndexChanged += new System.EventHandler(this.jfcSecPoints__selectedIndexChanged);
            // 
            // btnSecCancel
            // 
            this.btnSecCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSecCancel.Location = new System.Drawing.Point(583, 4);
            this.btnSecCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnSecCancel.Name = "btnSecCancel";
            this.btnSecCancel.Size = new System.Drawing.Size(55, 20);
            this.btnSecCancel.TabIndex = 14;
            this.btnSecCancel.Text = "Cancel";
            this.btnSecCancel.UseVisualStyleBackColor = true;
            this.btnSecCancel.Click += new System.EventHandler(this.btnSecCancel_Click);
            // 
            // btnSecOk
            // 
            this.btnSecOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSecOk.Location = new System.Drawing.Point(522, 5);
            this.btnSecOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnSecOk.Name = "btnSecOk";
            this.btnSecOk.Size = new System.Drawing.Size(55, 20);
            this.btnSecOk.TabIndex = 13;
            this.btnSecOk.Text = "Ok";
            this.btnSecOk.UseVisualStyleBackColor = true;
            this.btnSecOk.Click += new System.EventHandler(this.btnSecOk_Click);
            // 
            // pnlPlotTools_ts
            // 
            this.pnlPlotTools_ts.Controls.Add(this.btnTPReset);
            this.pnlPlotTools_ts.Controls.Add(this.btnTPRefresh);
            this.pnlPlotTools_ts.Controls.Add(this.txtTPYaxisMax);
            this.pnlPlotTools_ts.Controls.Add(this.lblTPYaxisTo);
            this.pnlPlotTools_ts.Controls.Add(this.txtTPYaxisMin);
            this.pnlPlotTools_ts.Controls.Add(this.lblTPYaxis);
            this.pnlPlotTools_ts.Controls.Add(this.lblTPXaxisTo);
            this.pnlPlotTools_ts.Controls.Add(this.dtpTPXaxisMax);
            this.pnlPlotTools_ts.Controls.Add(this.lblTPXaxis);
            this.pnlPlotTools_ts.Controls.Add(this.dtpTPXaxisMin);
            this.pnlPlotTools_ts.Controls.Add(this.lblPTLayer);
            this.pnlPlotTools_ts.Controls.Add(this.lblPTElem);
            this.pnlPlotTools_ts.Controls.Add(this.jdnTPLayer);
            this.pnlPlotTools_ts.Controls.Add(this.jdnTPElem);
            this.pnlPlotTools_ts.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPlotTools_ts.Location = new System.Drawing.Point(0, 375);
            this.pnlPlotTools_ts.Margin = new System.Windows.Forms.Padding(0);
            this.pnlPlotTools_ts.Name = "pnlPlotTools_ts";
            this.pnlPlotTools_ts.Size = new System.Drawing.Size(756, 48);
            this.pnlPlotTools_ts.TabIndex = 14;
            // 
            // btnTPReset
            // 
            this.btnTPReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTPReset.Location = new System.Drawing.Point(571, 24);
            this.btnTPReset.Margin = new System.Windows.Forms.Padding(0);
            this.btnTPReset.Name = "btnTPReset";
            this.btnTPReset.Size = new System.Drawing.Size(55, 20);
            this.btnTPReset.TabIndex = 16;
            this.btnTPReset.Text = "Reset";
            this.btnTPReset.UseVisualStyleBackColor = true;
            this.btnTPReset.Click += new System.EventHandler(this.btnTPReset_Click);
            // 
            // btnTPRefresh
            // 
            this.btnTPRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTPRefresh.Location = new System.Drawing.Point(571, 3);
            this.btnTPRefresh.Margin = new System.Windows.Forms.Padding(0);
            this.btnTPRefresh.Name = "btnTPRefresh";
            this.btnTPRefresh.Size = new System.Drawing.Size(55, 20);
            this.btnTPRefresh.TabIndex = 15;
            this.btnTPRefresh.Text = "Refresh";
            this.btnTPRefresh.UseVisualStyleBackColor = true;
            this.btnTPRefresh.Click += new System.EventHandler(this.doRefresh);
            // 
            // txtTPYaxisMax
            // 
            this.txtTPYaxisMax.Location = new System.Drawing.Point(500, 24);
            this.txtTPYaxisMax.Name = "txtTPYaxisMax";
            this.txtTPYaxisMax.Size = new System.Drawing.Size(58, 20);
            this.txtTPYaxisMax.TabIndex = 13;
            // 
            // lblTPYaxisTo
            // 
            this.lblTPYaxisTo.AutoSize = true;
            this.lblTPYaxisTo.Location = new System.Drawing.Point(478, 28);
            this.lblTPYaxisTo.Name = "lblTPYaxisTo";
            this.lblTPYaxisTo.Size = new System.Drawing.Size(16, 13);
            this.lblTPYaxisTo.TabIndex = 12;
            this.lblTPYaxisTo.Text = "to";
            // 
            // txtTPYaxisMin
            // 
            this.txtTPYaxisMin.Location = new System.Drawing.Point(413, 25);
            this.txtTPYaxisMin.Name = "txtTPYaxisMin";
            this.txtTPYaxisMin.Size = new System.Drawing.Size(58, 20);
            this.txtTPYaxisMin.TabIndex = 11;
            // 
            // lblTPYaxis
            // 
            this.lblTPYaxis.AutoSize = true;
            this.lblTPYaxis.Location = new System.Drawing.Point(371, 28);
            this.lblTPYaxis.Name = "lblTPYaxis";
            this.lblTPYaxis.Size = new System.Drawing.Size(35, 13);
            this.lblTPYaxis.TabIndex = 10;
            this.lblTPYaxis.Text = "Y axis";
            // 
            // lblTPXaxisTo
            // 
            this.lblTPXaxisTo.AutoSize = true;
            this.lblTPXaxisTo.Location = new System.Drawing.Point(186, 28);
            this.lblTPXaxisTo.Name = "lblTPXaxisTo";
            this.lblTPXaxisTo.Size = new System.Drawing.Size(16, 13);
            this.lblTPXaxisTo.TabIndex = 9;
            this.lblTPXaxisTo.Text = "to";
            // 
            // dtpTPXaxisMax
            // 
            this.dtpTPXaxisMax.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpTPXaxisMax.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTPXaxisMax.Location = new System.Drawing.Point(208, 24);
            this.dtpTPXaxisMax.Name = "dtpTPXaxisMax";
            this.dtpTPXaxisMax.Size = new System.Drawing.Size(127, 20);
            this.dtpTPXaxisMax.TabIndex = 8;
            // 
            // lblTPXaxis
            // 
            this.lblTPXaxis.AutoSize = true;
            this.lblTPXaxis.Location = new System.Drawing.Point(6, 28);
            this.lblTPXaxis.Name = "lblTPXaxis";
            this.lblTPXaxis.Size = new System.Drawing.Size(35, 13);
            this.lblTPXaxis.TabIndex = 7;
            this.lblTPXaxis.Text = "X axis";
            // 
            // dtpTPXaxisMin
            // 
            this.dtpTPXaxisMin.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpTPXaxisMin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTPXaxisMin.Location = new System.Drawing.Point(52, 25);
            this.dtpTPXaxisMin.Name = "dtpTPXaxisMin";
            this.dtpTPXaxisMin.Size = new System.Drawing.Size(127, 20);
            this.dtpTPXaxisMin.TabIndex = 6;
            // 
            // lblPTLayer
            // 
            this.lblPTLayer.AutoSize = true;
            this.lblPTLayer.Location = new System.Drawing.Point(233, 5);
            this.lblPTLayer.Name = "lblPTLayer";
            this.lblPTLayer.Size = new System.Drawing.Size(33, 13);
            this.lblPTLayer.TabIndex = 5;
            this.lblPTLayer.Text = "Layer";
            // 
            // lblPTElem
            // 
            this.lblPTElem.AutoSize = true;
            this.lblPTElem.Location = new System.Drawing.Point(3, 5);
            this.lblPTElem.Name = "lblPTElem";
            this.lblPTElem.Size = new System.Drawing.Size(45, 13);
            this.lblPTElem.TabIndex = 4;
            this.lblPTElem.Text = "Element";
            // 
            // jdnTPLayer
            // 
            this.jdnTPLayer._base = 0;
            this.jdnTPLayer._Index = 0;
            this.jdnTPLayer._Length = 0;
            this.jdnTPLayer._textType = 1;
            this.jdnTPLayer.Location = new System.Drawing.Point(265, 3);
            this.jdnTPLayer.Name = "jdnTPLayer";
            this.jdnTPLayer.Size = new System.Drawing.Size(183, 20);
            this.jdnTPLayer.TabIndex = 3;
            this.jdnTPLayer._indexChanged += new JCtrl.JDataNavigator.indexChangeHndl(this.jdnTPLayer__indexChanged);
            // 
            // jdnTPElem
            // 
            this.jdnTPElem._base = 0;
            this.jdnTPElem._Index = 0;
            this.jdnTPElem._Length = 0;
            this.jdnTPElem._textType = 0;
            this.jdnTPElem.Location = new System.Drawing.Point(52, 3);
            this.jdnTPElem.Name = "jdnTPElem";
            this.jdnTPElem.Size = new System.Drawing.Size(175, 20);
            this.jdnTPElem.TabIndex = 0;
            this.jdnTPElem._indexChanged += new JCtrl.JDataNavigator.indexChangeHndl(this.jdnTPElem__indexChanged);
            // 
            // pbxPlot
            // 
            this.pbxPlot.Location = new System.Drawing.Point(0, 0);
            this.pbxPlot.Name = "pbxPlot";
            this.pbxPlot.Size = new System.Drawing.Size(100, 50);
            this.pbxPlot.TabIndex = 4;
            this.pbxPlot.TabStop = false;
            this.pbxPlot.SizeChanged += new System.EventHandler(this.pbxPlot_SizeChanged);
            this.pbxPlot.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxPlot_Paint);
            this.pbxPlot.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxPlot_MouseDown);
            this.pbxPlot.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbxPlot_MouseMove);
            this.pbxPlot.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxPlot_MouseUp);
            this.pbxPlot.MouseEnter += new System.EventHandler(this.pbxPlot_MouseEnter);
            this.pbxPlot.MouseLeave += new System.EventHandler(this.pbxPlot_MouseLeave);
            // 
            // pnlPlotTools_section
            // 
            this.pnlPlotTools_section.Controls.Add(this.chbABMNumbers);
            this.pnlPlotTools_section.Controls.Add(this.txtSecZTo);
            this.pnlPlotTools_section.Controls.Add(this.lblSecZTo);
            this.pnlPlotTools_section.Controls.Add(this.txtSecZFrom);
            this.pnlPlotTools_section.Controls.Add(this.lblSecZFrom);
            this.pnlPlotTools_section.Controls.Add(this.btnSecReset);
            this.pnlPlotTools_section.Controls.Add(this.cmbSecPalette);
            this.pnlPlotTools_section.Controls.Add(this.lblSecPalette);
            this.pnlPlotTools_section.Controls.Add(this.lblSecTimestep);
            this.pnlPlotTools_section.Controls.Add(this.jdnSecTimestep);
            this.pnlPlotTools_section.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPlotTools_section.Location = new System.Drawing.Point(0, 423);
            this.pnlPlotTools_section.Name = "pnlPlotTools_section";
            this.pnlPlotTools_section.Size = new System.Drawing.Size(756, 29);
            this.pnlPlotTools_section.TabIndex = 17;
            // 
            // chbABMNumbers
            // 
            this.chbABMNumbers.AutoSize = true;
            this.chbABMNumbers.Checked = true;
            this.chbABMNumbers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbABMNumbers.Location = new System.Drawing.Point(588, 6);
            this.chbABMNumbers.Name = "chbABMNumbers";
            this.chbABMNumbers.Size = new System.Drawing.Size(63, 17);
            this.chbABMNumbers.TabIndex = 21;
            this.chbABMNumbers.Text = "Number";
            this.chbABMNumbers.UseVisualStyleBackColor = true;
            this.chbABMNumbers.CheckedChanged += new System.EventHandler(this.chbABMNumbers_CheckedChanged);
            // 
            // txtSecZTo
            // 
            this.txtSecZTo.Location = new System.Drawing.Point(476, 4);
            this.txtSecZTo.Name = "txtSecZTo";
            this.txtSecZTo.Size = new System.Drawing.Size(35, 20);
            this.txtSecZTo.TabIndex = 20;
            this.txtSecZTo.Text = "30";
            // 
            // lblSecZTo
            // 
            this.lblSecZTo.AutoSize = true;
            this.lblSecZTo.Location = new System.Drawing.Point(454, 9);
            this.lblSecZTo.Name = "lblSecZTo";
            this.lblSecZTo.Size = new System.Drawing.Size(16, 13);
            this.lblSecZTo.TabIndex = 19;
            this.lblSecZTo.Text = "to";
            // 
            // txtSecZFrom
            // 
            this.txtSecZFrom.Location = new System.Drawing.Point(413, 4);
            this.txtSecZFrom.Name = "txtSecZFrom";
            this.txtSecZFrom.Size = new System.Drawing.Size(35, 20);
            this.txtSecZFrom.TabIndex = 18;
            this.txtSecZFrom.Text = "0";
            // 
            // lblSecZFrom
            // 
            this.lblSecZFrom.AutoSize = true;
            this.lblSecZFrom.Location = new System.Drawing.Point(371, 9);
            this.lblSecZFrom.Name = "lblSecZFrom";
            this.lblSecZFrom.Size = new System.Drawing.Size(37, 13);
            this.lblSecZFrom.TabIndex = 17;
            this.lblSecZFrom.Text = "Z from";
            // 
            // btnSecReset
            // 
            this.btnSecReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSecReset.Location = new System.Drawing.Point(522, 4);
            this.btnSecReset.Margin = new System.Windows.Forms.Padding(0);
            this.btnSecReset.Name = "btnSecReset";
            this.btnSecReset.Size = new System.Drawing.Size(55, 20);
            this.btnSecReset.TabIndex = 14;
            this.btnSecReset.Text = "Reset";
            this.btnSecReset.UseVisualStyleBackColor = true;
            this.btnSecReset.Click += new System.EventHandler(this.doReset);
            // 
            // cmbSecPalette
            // 
            this.cmbSecPalette.FormattingEnabled = true;
            this.cmbSecPalette.Items.AddRange(new object[] {
            "ocean1Pal",
            "redPal",
            "greyPal",
            "emPal1"});
            this.cmbSecPalette.Location = new System.Drawing.Point(286, 3);
            this.cmbSecPalette.Name = "cmbSecPalette";
            this.cmbSecPalette.Size = new System.Drawing.Size(62, 21);
            this.cmbSecPalette.TabIndex = 11;
            // 
            // lblSecPalette
            // 
            this.lblSecPalette.AutoSize = true;
            this.lblSecPalette.Location = new System.Drawing.Point(244, 7);
            this.lblSecPalette.Name = "lblSecPalette";
            this.lblSecPalette.Size = new System.Drawing.Size(40, 13);
            this.lblSecPalette.TabIndex = 10;
            this.lblSecPalette.Text = "Palette";
            // 
            // lblSecTimestep
            // 
            this.lblSecTimestep.AutoSize = true;
            this.lblSecTimestep.Location = new System.Drawing.Point(10, 6);
            this.lblSecTimestep.Name = "lblSecTimestep";
            this.lblSecTimestep.Size = new System.Drawing.Size(50, 13);
            this.lblSecTimestep.TabIndex = 9;
            this.lblSecTimestep.Text = "Timestep";
            // 
            // jdnSecTimestep
            // 
            this.jdnSecTimestep._base = 0;
            this.jdnSecTimestep._Index = 0;
            this.jdnSecTimestep._Length = 0;
            this.jdnSecTimestep._textType = 0;
            this.jdnSecTimestep.Location = new System.Drawing.Point(66, 4);
            this.jdnSecTimestep.Name = "jdnSecTimestep";
            this.jdnSecTimestep.Size = new System.Drawing.Size(175, 20);
            this.jdnSecTimestep.TabIndex = 8;
            this.jdnSecTimestep._indexChanged += new JCtrl.JDataNavigator.indexChangeHndl(this.jdnSecTimestep__indexChanged);
            // 
            // lblSetInfo
            // 
            this.lblSetInfo.AutoSize = true;
            this.lblSetInfo.Location = new System.Drawing.Point(3, 156);
            this.lblSetInfo.Name = "lblSetInfo";
            this.lblSetInfo.Size = new System.Drawing.Size(51, 13);
            this.lblSetInfo.TabIndex = 11;
            this.lblSetInfo.Text = "lblSetInfo";
            // 
            // btnDumpAsCSV
            // 
            this.btnDumpAsCSV.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnDumpAsCSV.Image = ((System.Drawing.Image)(resources.GetObject("btnDumpAsCSV.Image")));
            this.btnDumpAsCSV.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnDumpAsCSV.Location = new System.Drawing.Point(110, 15);
            this.btnDumpAsCSV.Margin = new System.Windows.Forms.Padding(0);
            this.btnDumpAsCSV.Name = "btnDumpAsCSV";
            this.btnDumpAsCSV.Size = new System.Drawing.Size(22, 22);
            this.btnDumpAsCSV.TabIndex = 10;
            this.btnDumpAsCSV.UseVisualStyleBackColor = false;
            this.btnDumpAsCSV.Click += new System.EventHandler(this.btnDumpAsCSV_Click);
            // 
            // btnPtTool
            // 
            this.btnPtTool.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnPtTool.Image = ((System.Drawing.Image)(resources.GetObject("btnPtTool.Image")));
            this.btnPtTool.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnPtTool.Location = new System.Drawing.Point(84, 15);
            this.btnPtTool.Margin = new System.Windows.Forms.Padding(0);
            this.btnPtTool.Name = "btnPtTool";
            this.btnPtTool.Size = new System.Drawing.Size(22, 22);
            this.btnPtTool.TabIndex = 9;
            this.btnPtTool.UseVisualStyleBackColor = false;
            this.btnPtTool.Click += new System.EventHandler(this.btnPtTool_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(3, 41);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(0, 13);
            this.lblInfo.TabIndex = 8;
            // 
            // btnZoomTool
            // 
            this.btnZoomTool.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnZoomTool.Image = global::fsViewer.Properties.Resources.magnify;
            this.btnZoomTool.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnZoomTool.Location = new System.Drawing.Point(58, 15);
            this.btnZoomTool.Margin = new System.Windows.Forms.Padding(0);
            this.btnZoomTool.Name = "btnZoomTool";
            this.btnZoomTool.Size = new System.Drawing.Size(22, 22);
            this.btnZoomTool.TabIndex = 7;
            this.btnZoomTool.UseVisualStyleBackColor = false;
            this.btnZoomTool.Click += new System.EventHandler(this.btnZoomTool_Click);
            // 
            // btnSecTool
            // 
            this.btnSecTool.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnSecTool.Image = global::fsViewer.Properties.Resources.SelectMeshNodestring;
            this.btnSecTool.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnSecTool.Location = new System.Drawing.Point(32, 15);
            this.btnSecTool.Margin = new System.Windows.Forms.Padding(0);
            this.btnSecTool.Name = "btnSecTool";
            this.btnSecTool.Size = new System.Drawing.Size(22, 22);
            this.btnSecTool.TabIndex = 6;
            this.btnSecTool.UseVisualStyleBackColor = false;
            this.btnSecTool.Click += new System.EventHandler(this.btnSecTool_Click);
            // 
            // btnTSTool
            // 
            this.btnTSTool.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnTSTool.Image = global::fsViewer.Properties.Resources.graph1;
            this.btnTSTool.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnTSTool.Location = new System.Drawing.Point(6, 15);
            this.btnTSTool.Margin = new System.Windows.Forms.Padding(0);
            this.btnTSTool.Name = "btnTSTool";
            this.btnTSTool.Size = new System.Drawing.Size(22, 22);
            this.btnTSTool.TabIndex = 5;
            this.btnTSTool.UseVisualStyleBackColor = false;
            this.btnTSTool.Click += new System.EventHandler(this.btnTSTool_Click);
            // 
            // cmbItem
            // 
            this.cmbItem.FormattingEnabled = true;
            this.cmbItem.Location = new System.Drawing.Point(3, 130);
            this.cmbItem.Name = "cmbItem";
            this.cmbItem.Size = new System.Drawing.Size(121, 21);
            this.cmbItem.TabIndex = 4;
            // 
            // cmbPlotType
            // 
            this.cmbPlotType.FormattingEnabled = true;
            this.cmbPlotType.Location = new System.Drawing.Point(3, 103);
            this.cmbPlotType.Name = "cmbPlotType";
            this.cmbPlotType.Size = new System.Drawing.Size(121, 21);
            this.cmbPlotType.TabIndex = 3;
            this.cmbPlotType.SelectedIndexChanged += new System.EventHandler(this.cmbPlotType_SelectedIndexChanged);
            // 
            // lblFileInfo
            // 
            this.lblFileInfo.AutoSize = true;
            this.lblFileInfo.Location = new System.Drawing.Point(3, 200);
            this.lblFileInfo.Name = "lblFileInfo";
            this.lblFileInfo.Size = new System.Drawing.Size(51, 13);
            this.lblFileInfo.TabIndex = 2;
            this.lblFileInfo.Text = "lblFileInfo";
            // 
            // spcTopNavPnl
            // 
            this.spcTopNavPnl.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.spcTopNavPnl.Controls.Add(this.pnlToolIcons);
            this.spcTopNavPnl.Controls.Add(this.spcTopBtnNav1);
            this.spcTopNavPnl.Dock = System.Windows.Forms.DockStyle.Top;
            this.spcTopNavPnl.Location = new System.Drawing.Point(0, 0);
            this.spcTopNavPnl.Name = "spcTopNavPnl";
            this.spcTopNavPnl.Size = new System.Drawing.Size(178, 15);
            this.spcTopNavPnl.TabIndex = 1;
            this.spcTopNavPnl.Resize += new System.EventHandler(this.spcTopNavPnl_Resize);
            // 
            // pnlToolIcons
            // 
            this.pnlToolIcons.Location = new System.Drawing.Point(2, 18);
            this.pnlToolIcons.Name = "pnlToolIcons";
            this.pnlToolIcons.Size = new System.Drawing.Size(200, 20);
            this.pnlToolIcons.TabIndex = 3;
            // 
            // spcTopBtnNav1
            // 
            this.spcTopBtnNav1.BackColor = System.Drawing.Color.CornflowerBlue;
            this.spcTopBtnNav1.FlatAppearance.BorderSize = 0;
            this.spcTopBtnNav1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.spcTopBtnNav1.Location = new System.Drawing.Point(163, 0);
            this.spcTopBtnNav1.Margin = new System.Windows.Forms.Padding(0);
            this.spcTopBtnNav1.Name = "spcTopBtnNav1";
            this.spcTopBtnNav1.Size = new System.Drawing.Size(15, 15);
            this.spcTopBtnNav1.TabIndex = 1;
            this.spcTopBtnNav1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.spcTopBtnNav1.UseVisualStyleBackColor = false;
            this.spcTopBtnNav1.Click += new System.EventHandler(this.spcTopBtnNav1_Click);
            // 
            // txtBot
            // 
            this.txtBot.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBot.Location = new System.Drawing.Point(0, 15);
            this.txtBot.Multiline = true;
            this.txtBot.Name = "txtBot";
            this.txtBot.Size = new System.Drawing.Size(938, 110);
            this.txtBot.TabIndex = 5;
            // 
            // spcBotNavPnl
            // 
            this.spcBotNavPnl.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.spcBotNavPnl.Controls.Add(this.spcBotBtnNav1);
            this.spcBotNavPnl.Dock = System.Windows.Forms.DockStyle.Top;
            this.spcBotNavPnl.Location = new System.Drawing.Point(0, 0);
            this.spcBotNavPnl.Name = "spcBotNavPnl";
            this.spcBotNavPnl.Size = new System.Drawing.Size(938, 15);
            this.spcBotNavPnl.TabIndex = 3;
            this.spcBotNavPnl.Resize += new System.EventHandler(this.spcBotNavPnl_Resize);
            // 
            // spcBotBtnNav1
            // 
            this.spcBotBtnNav1.BackColor = System.Drawing.Color.CornflowerBlue;
            this.spcBotBtnNav1.FlatAppearance.BorderSize = 0;
            this.spcBotBtnNav1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.spcBotBtnNav1.Location = new System.Drawing.Point(923, 0);
            this.spcBotBtnNav1.Margin = new System.Windows.Forms.Padding(0);
            this.spcBotBtnNav1.Name = "spcBotBtnNav1";
            this.spcBotBtnNav1.Size = new System.Drawing.Size(15, 15);
            this.spcBotBtnNav1.TabIndex = 2;
            this.spcBotBtnNav1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.spcBotBtnNav1.UseVisualStyleBackColor = false;
            this.spcBotBtnNav1.Click += new System.EventHandler(this.spcBotBtnNav1_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.infoToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(938, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripMenuItem1});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(100, 6);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem.Text = "&Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            this.infoToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.infoToolStripMenuItem.Text = "Info";
            this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
            // 
            // chbmesh_bndno
            // 
            this.chbmesh_bndno.AutoSize = true;
            this.chbmesh_bndno.Location = new System.Drawing.Point(247, 4);
            this.chbmesh_bndno.Name = "chbmesh_bndno";
            this.chbmesh_bndno.Size = new System.Drawing.Size(59, 17);
            this.chbmesh_bndno.TabIndex = 23;
            this.chbmesh_bndno.Text = "BndNo";
            this.chbmesh_bndno.UseVisualStyleBackColor = true;
            this.chbmesh_bndno.CheckedChanged += new System.EventHandler(this.chbmesh_bnd_CheckedChanged);
            // 
            // frmMain
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(938, 605);
            this.Controls.Add(this.spcBot);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.Text = "FlexSem Viewer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmMain_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmMain_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.spcBot.Panel1.ResumeLayout(false);
            this.spcBot.Panel2.ResumeLayout(false);
            this.spcBot.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spcBot)).EndInit();
            this.spcBot.ResumeLayout(false);
            this.spcTop.Panel1.ResumeLayout(false);
            this.spcTop.Panel1.PerformLayout();
            this.spcTop.Panel2.ResumeLayout(false);
            this.spcTop.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spcTop)).EndInit();
            this.spcTop.ResumeLayout(false);
            this.pnlPlotTools_bathy.ResumeLayout(false);
            this.pnlPlotTools_bathy.PerformLayout();
            this.pnlPlotTools_editmesh.ResumeLayout(false);
            this.pnlPlotTools_editmesh.PerformLayout();
            this.pnlEditMeshTria.ResumeLayout(false);
            this.pnlEditMeshTria.PerformLayout();
            this.pnlEditMeshSection.ResumeLayout(false);
            this.pnlEditMeshSection.PerformLayout();
            this.pnlEditMeshTools.ResumeLayout(false);
            this.pnlEditMeshTools.PerformLayout();
            this.pnlPlotTools_area.ResumeLayout(false);
            this.pnlPlotTools_area.PerformLayout();
            this.pnlPlotTools_pt.ResumeLayout(false);
            this.pnlPlotTools_pt.PerformLayout();
            this.pnlPlotTools_mesh.ResumeLayout(false);
            this.pnlPlotTools_mesh.PerformLayout();
            this.pnlPlotTool_AreaSec.ResumeLayout(false);
            this.pnlPlotTool_AreaSec.PerformLayout();
            this.pnlPlotTools_ts.ResumeLayout(false);
            this.pnlPlotTools_ts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxPlot)).EndInit();
            this.pnlPlotTools_section.ResumeLayout(false);
            this.pnlPlotTools_section.PerformLayout();
            this.spcTopNavPnl.ResumeLayout(false);
            this.spcBotNavPnl.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
