/*
 * Main window of a viewer for model result and mesh files. It opens a file through
 * fsResultFileWrapper, fills the plot-type and item lists from the file's format and items, and
 * renders the chosen plot into pbxPlot through sets.pp. Every redraw goes through updatePlot,
 * which reads the control values, picks the plotting call by plot type and writes derived ranges
 * back. showPlotTools chooses the visible bottom tool panel, and sizePictBox fits the picture box
 * above it. Boolean flags switch mouse handling between zoom, pan, time-series, section and
 * station tools, while mesh and bathymetry edits go to editm or elemBathy. The fileopen flag also
 * serves as a guard: several methods clear it briefly so that events raised while they change
 * selections do not render.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using JLib;

using fsWrapper;

namespace fsViewer{
    public partial  class frmMain : Form{

        /// <summary>
        /// Path opened at the end of frmMain_Load when not empty, so it must be set before the form
        /// loads.
        /// </summary>
        public string initFile = "";

        /// <summary>
        /// Shared settings; its pp member is the plotting engine behind every render, zoom and
        /// pixel-to-coordinate conversion in this form.
        /// </summary>
        public clsSettings sets = new clsSettings();
        /// <summary>
        /// Created anew by showPlotTools each time meshedit becomes the active plot type, and null
        /// before that; the mesh-edit handlers call it without a null check.
        /// </summary>
        public editMesh editm;

        /// <summary>
        /// Replaced by a new wrapper on every openFile call, including calls whose header read
        /// fails.
        /// </summary>
        public fsResultFileWrapper rf;

        /// <summary>
        /// True only after a successful header read. popCmbPlotType, sizePictBox, btnSecOk_Click
        /// and the time-series click path also clear it for a moment, so that updatePlot returns at
        /// once while they change controls.
        /// </summary>
        private bool fileopen = false;

        /// <summary>
        /// Click-tool flags toggled by their toolbar buttons; while one is on, handleClickTool
        /// disables the buttons of the others.
        /// </summary>
        private bool tsTool = false;
        private bool secTool= false;
        private bool zoomTool = false;
        private bool ptTool = false;
        /// <summary>
        /// Plot extents as (lower-left, upper-right) pairs. zoomHistIdx marks the entry now shown,
        /// and ctrl- / ctrl+ step back and forth through the list. openFile, the time-series click
        /// and plot-type changes restart it.
        /// </summary>
        private List<KeyValuePair<PointF, PointF>> zoomHist;
        private int zoomHistIdx = -1;

        /// <summary>
        /// Pixel anchors of the mouse gesture: the rubber-band corners while zooming, and the drag
        /// start while panning. An X of -1 in zoomLast means no rectangle is on screen yet.
        /// </summary>
        private Point zoomStart = new Point();
        private Point zoomLast = new Point();

        /// <summary>
        /// Element, face and node numbers that mesh plots highlight; -1 means no highlight.
        /// btnMesh_find_Click sets them and doReset clears them.
        /// </summary>
        private int hlE = -1, hlF = -1, hlN = -1;

        /// <summary>
        /// bHaveMouse lasts from a zoom-mode mouse down to the mouse up and makes MouseMove draw
        /// the rectangle; bMovePlot marks a pan in progress.
        /// </summary>
        private bool bHaveMouse = false;
        private bool bMovePlot = false;

        /// <summary>
        /// clickedPts holds the section vertices in picture-box pixels. secCoorLst holds the graph
        /// coordinates that the section plot returns, and popCmbPlotType offers sectionplot only
        /// once it is set.
        /// </summary>
        private List<Point> clickedPts;
        private List<PointF> secCoorLst;

        /// <summary>
        /// Used both to format and to parse dates; intDT2DT depends on rf.longDT2StrDT producing
        /// exactly this layout.
        /// </summary>
        const string dtFmt = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Filled only for result formats below 1000 in openFile and used by the mouse-move depth
        /// readout; elemBathy is also the array edited in bathy mode.
        /// </summary>
        private double[] layerDepth;
        private double[] layerThickness;
        private double[] elemBathy;

        /// <summary>
        /// Positions of the "u" and "v" items in rf.items when both exist, otherwise null; areaPlot
        /// receives them only when velocity arrows are checked.
        /// </summary>
        private Tuple<int, int> velItms;

        /// <summary>
        /// Bottom panels that sizePictBox stacks under the picture box, in array order.
        /// </summary>
        private Panel[] toolPnls;

        /// <summary>
        /// Extra files dropped on the form during a time-series plot. timeSeriesPlot receives them,
        /// and any plot-type change clears them.
        /// </summary>
        private List<string> addFiles = new List<string>();

        public frmMain(){
            // Only builds the designer controls; saved state is restored later in frmMain_Load.
            InitializeComponent();
        }

        public string currentFile{
            // Yields an empty string while no file is open, so callers need not check rf.
            get{ return fileopen ? rf.filename : ""; }
        }

        /// <summary>
        /// Restores saved state, fills the recent-file menu and opens initFile last, after the
        /// saved control values have been applied.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e){
            var toolTip = new ToolTip();
            // The tooltip is attached only to the triangulation button.
            toolTip.SetToolTip(btnEditMeshTria,"Triangles are my favorite shape\r\n"+
                                                      "Three points where two lines meet.\r\n"+
                                                      "Toe to toe, back to back, let's go\r\n"+
                                                      "My love it's very late.\r\n"+
                                                      "'Til morning comes, let's tessellate."
                                                      );

            // The array order is the stacking order that sizePictBox uses, from top to bottom
            // under the picture box.
            toolPnls = new Panel[] { this.pnlPlotTool_AreaSec, this.pnlPlotTools_area, this.pnlPlotTools_section, this.pnlPlotTools_ts,
                                     this.pnlPlotTools_mesh,this.pnlPlotTools_editmesh,this.pnlPlotTools_bathy};

            // Recent files are kept as one comma-separated setting, newest first. Empty entries
            // are skipped, so an empty setting adds nothing. Each entry goes after the File menu's
            // separator, where clearRecentFileMenu and addRecentFile2Menu expect the recent
            // entries to be.
            foreach(string item in JLib.JIsoStor.getSetting("recentFileCSV","").Split(',')){
                if(item != ""){
                    fileToolStripMenuItem.DropDownItems.Add(makeTSIFromFilename(item));
                }
            }

            // With no file open, showPlotTools only hides every tool panel and sizes the picture
            // box.
            toggleRightPanelCtrl(false);
            showPlotTools();

            Width = JIsoStor.getSetting("this.Width",Width);
            Height = JIsoStor.getSetting("this.Height",Height);

            // Restored sizes are clamped: a width under 400 becomes 600 and a height under 200
            // becomes 400.
            if(Width < 400){
                Width=600;
            }
            if(Height< 200){
                Height = 400;
            }
            spcTop.SplitterDistance = JIsoStor.getSetting("spcTop.SplitterDistance",spcTop.SplitterDistance);
            spcBot.SplitterDistance = JIsoStor.getSetting("spcBot.SplitterDistance",spcBot.SplitterDistance);
            // Seeds the restore value that spcBotBtnNav1_Click uses; with Tag already set, the
            // first click on a collapsed bottom panel restores it to 100 pixels above the bottom.
            spcBot.Tag = spcBot.Height - 100;
            this.chbmesh_elemno.Checked = JIsoStor.getSetting("chbmesh_elemno.Checked",true);
            this.chbmesh_nodeno.Checked = JIsoStor.getSetting("chbmesh_nodeno.Checked",false);
            this.chbmesh_bndno.Checked = JIsoStor.getSetting("chbmesh_bndno.Checked",false);
            this.chbmesh_vfno.Checked = JIsoStor.getSetting("chbmesh_vfno.Checked",false);
            this.chbABMNumbers.Checked = JIsoStor.getSetting("chbABMNumbers.Checked",false);

            txtEditMeshTriaOpt.Text = JIsoStor.getSetting("txtEditMeshTriaOpt.Text","pqa0.8");
            // The Find combo starts on "Elem", so the first Find sets the element highlight.
            cmbMesh_find.SelectedIndex = 0;
            // Opened last, so initCtrls and openFile can overwrite the values restored above.
            if(initFile != ""){
                openFile(initFile);
            }
        }
        /// <summary>
        /// Leaves mesh edit mode first and then saves the palette, z range, checkbox, size and
        /// splitter settings. Any SystemException is caught and dropped, so closing never fails on
        /// a settings or cleanup error.
        /// </summary>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e){
            try{
                if(this.pnlPlotTools_editmesh.Visible){
                    hndlEditMeshExit();
                }
                JLib.JIsoStor.setSetting("cmbPAColors.SelectedIndex",this.cmbPAColors.SelectedIndex);
                JLib.JIsoStor.setSetting("cmbSecPalette.SelectedIndex",this.cmbSecPalette.SelectedIndex);
                JLib.JIsoStor.setSetting("txtPAZFrom.Text",this.txtPAZFrom.Text);
                JLib.JIsoStor.setSetting("txtPAZTo.Text",this.txtPAZTo.Text);

                JLib.JIsoStor.setSetting("chbmesh_elemno.Checked",this.chbmesh_elemno.Checked);
                JLib.JIsoStor.setSetting("chbmesh_nodeno.Checked",this.chbmesh_nodeno.Checked);
                JLib.JIsoStor.setSetting("chbmesh_bndno.Checked",this.chbmesh_bndno.Checked);
                JLib.JIsoStor.setSetting("chbmesh_vfno.Checked",this.chbmesh_vfno.Checked);
                JLib.JIsoStor.setSetting("chbmesh_vfno.Checked",this.chbmesh_vfno.Checked);
                JLib.JIsoStor.setSetting("this.Width",this.Width);
                JLib.JIsoStor.setSetting("this.Height",this.Height);
                
                JLib.JIsoStor.setSetting("spcTop.SplitterDistance",this.spcTop.SplitterDistance);
                JLib.JIsoStor.setSetting("spcBot.SplitterDistance",this.spcBot.SplitterDistance);

                JLib.JIsoStor.setSetting("txtEditMeshTriaOpt.Text",this.txtEditMeshTriaOpt.Text);

                JLib.JIsoStor.setSetting("chbABMNumbers.Checked",this.chbABMNumbers.Checked);

                // Deletes the work folder when cleanOnExit is set.
                clean();
            }catch(SystemException){
            }
        }

        /// <summary>
        /// Builds the plot-type list from rf.format. 101 gives dcpplot and 100 gives rstplot. Any
        /// other format below 1000 gives abmplot when agent coordinates exist; otherwise it gives
        /// the area, interpolated-area and time-series plots, plus the section plot once a section
        /// exists. meshplot is always added, and format 1000 also gets meshedit and bathy. Example:
        /// a format 1000 mesh file lists meshplot, meshedit, bathy.
        /// </summary>
        private void popCmbPlotType(){
            cmbPlotType.Items.Clear();
            if(rf.format == 101){
                cmbPlotType.Items.Add(plotTypeEnum.dcpplot);
            }else if(rf.format == 100){
                cmbPlotType.Items.Add(plotTypeEnum.rstplot);
            }else if(rf.format < 1000){
                if(rf.items.Contains("abmXCoor") && rf.items.Contains("abmYCoor")){
                    cmbPlotType.Items.Add(plotTypeEnum.abmplot);
                }else{
                    cmbPlotType.Items.Add(plotTypeEnum.areaplot);
                    cmbPlotType.Items.Add(plotTypeEnum.areaplotIntp);
                    cmbPlotType.Items.Add(plotTypeEnum.timeseriesplot);
                    if(secCoorLst != null){
                        cmbPlotType.Items.Add(plotTypeEnum.sectionplot);
                    }
                }
            }
            cmbPlotType.Items.Add(plotTypeEnum.meshplot);
            if(rf.format == 1000){
                cmbPlotType.Items.Add(plotTypeEnum.meshedit);
                cmbPlotType.Items.Add(plotTypeEnum.bathy);
            }
            // Setting SelectedIndex raises cmbPlotType_SelectedIndexChanged, which calls
            // showPlotTools and updatePlot. With fileopen false both skip their plot work, so
            // nothing renders against half-set controls; the flag's old value is then restored.
            bool bOld = this.fileopen;
            this.fileopen = false;
            this.cmbPlotType.SelectedIndex = 0;
            this.fileopen = bOld;
        }

        /// <summary>
        /// Resets the navigators, palettes and axis bounds to the file's dimensions from rf.mInfo;
        /// openFile and btnPAReset_Click call it.
        /// </summary>
        private void initCtrls(){
            jdnPATimestep._Length = rf.mInfo.nt;
            jdnPATimestep._Index = 0;

            jdnPALayer._base = 0;
            jdnPALayer._Length = rf.mInfo.nol;
            // The area layer navigator starts at index 1, while the time-series one below starts
            // at 0.
            jdnPALayer._Index = 1;

            cmbPAColors.Items.Clear();
            cmbPAColors.Items.AddRange(sets.pp.JC.paletteNames);
            // Palette index and z range come from the values saved at the last close.
            cmbPAColors.SelectedIndex = JLib.JIsoStor.getSetting("cmbPAColors.SelectedIndex",0);

            txtPAZFrom.Text = JLib.JIsoStor.getSetting("txtPAZFrom.Text","0");
            txtPAZTo.Text = JLib.JIsoStor.getSetting("txtPAZTo.Text","30");

            jdnTPElem._Index = 0;
            jdnTPElem._Length =rf.mInfo.mesh2d.noe;
            jdnTPLayer._Length = rf.mInfo.nol;
            jdnTPLayer._Index = 0;

            dtpTPXaxisMin.Value = intDT2DT(rf.mInfo.startDT);
            // The axis ends at the last stored step, startDT + (nt-1)*dt; for example nt=25 and
            // dt=3600 give startDT+86400 in the file's time units.
            dtpTPXaxisMax.Value = intDT2DT(rf.mInfo.startDT + (rf.mInfo.nt-1)*rf.mInfo.dt);
            txtTPYaxisMin.Text = "0";
            txtTPYaxisMax.Text = "0";

            jdnSecTimestep._Length = rf.mInfo.nt;
            // The section timestep starts where the area timestep is.
            jdnSecTimestep._Index = jdnPATimestep._Index;
            cmbSecPalette.SelectedIndex = JLib.JIsoStor.getSetting("cmbSecPalette.SelectedIndex",0);
        }

        /// <summary>
        /// Acts only when cleanOnExit is set. initNewImg disposes the shown image and disables
        /// every control, the work folder is deleted with its contents, and the controls are
        /// re-enabled afterwards.
        /// </summary>
        private void clean(){
            if(sets.cleanOnExit){
                this.initNewImg();
                if(Directory.Exists(sets.pp.workFldr)){
                    Directory.Delete(sets.pp.workFldr,true);
                }
                JTools.enbleAllCtrlAndShowDefaultCursor(this);
            }
        }

        private void spcBotNavPnl_Resize(object sender, EventArgs e){
            // Keeps the collapse button flush with the right edge of its strip.
            spcBotBtnNav1.Left = (spcBotNavPnl.Width) - spcBotBtnNav1.Width;
        }
        private void spcTopNavPnl_Resize(object sender,EventArgs e){
            // Keeps the collapse button flush with the right edge of its strip.
            spcTopBtnNav1.Left = (spcTopNavPnl.Width) - spcTopBtnNav1.Width;
        }
        /// <summary>
        /// Collapse toggle for the right panel. When Panel2 is wider than its minimum, or no toggle
        /// has happened yet, the current splitter distance is kept in Tag as a string and Panel2
        /// shrinks to its minimum; otherwise the stored distance comes back. Example: width 938 and
        /// minimum 15 give SplitterDistance 923.
        /// </summary>
        private void spcTopBtnNav1_Click(object sender, EventArgs e){
            if(spcTop.Panel2.Width != spcTop.Panel2MinSize || spcTop.Tag == null ){
                spcTop.Tag = spcTop.SplitterDistance.ToString();
                this.spcTop.SplitterDistance = (spcTop.Width) - spcTop.Panel2MinSize;
                toggleRightPanelCtrl(false);
            }else{
                // The controls are shown again only when a file is open.
                toggleRightPanelCtrl(fileopen); //reset
                this.spcTop.SplitterDistance = Convert.ToInt32(this.spcTop.Tag);
            }
        }
        /// <summary>
        /// Same toggle for the bottom log panel, measured on height.
        /// </summary>
        private void spcBotBtnNav1_Click(object sender, EventArgs e){
            if(spcBot.Panel2.Height != spcBot.Panel2MinSize || spcBot.Tag == null ){
                spcBot.Tag = spcBot.SplitterDistance.ToString();
                this.spcBot.SplitterDistance = (spcBot.Height) - spcBot.Panel2MinSize;
            }else{
               this.spcBot.SplitterDistance = Convert.ToInt32(this.spcBot.Tag);
            }
        }
        private void recentFile_Click(object sender, EventArgs e){
            // Tag holds the full path, since the menu text may be shortened by
            // makeTSIFromFilename.
            string fileName = ((ToolStripMenuItem)sender).Tag.ToString();
            openFile(fileName);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e){
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Open File";
            // The filter's last entry accepts any file; readHeader decides later whether it can be
            // read.
            dlg.Filter = "FlexSem binary (*.emb)|*.emb|"+
                         "FlexSem NetCdf (*.nc)|*.nc|"+
                         "FlexSem mesh (*.mesh)|*.mesh|"+
                         "All files (*.*)|*.*";

            if (dlg.ShowDialog() == DialogResult.OK){
                openFile(dlg.FileName);
            }
       }

        /// <summary>
        /// Removes menu items from the end until it reaches a separator, which clears the recent
        /// entries and leaves Open in place.
        /// </summary>
        internal void clearRecentFileMenu(){
            while(!(fileToolStripMenuItem.DropDownItems[fileToolStripMenuItem.DropDownItems.Count - 1] is ToolStripSeparator)){
                fileToolStripMenuItem.DropDownItems.Remove(fileToolStripMenuItem.DropDownItems[fileToolStripMenuItem.DropDownItems.Count - 1]);
            }
        }

        /// <summary>
        /// Moves fileName to the top of the recent list. All entries after the separator are
        /// popped, any entry with the same Tag is dropped so a path appears at most once, and the
        /// new entry is added directly below the separator.
        /// </summary>
        private void addRecentFile2Menu(string fileName){
            var tmp = new List<ToolStripItem>();

            while(!(fileToolStripMenuItem.DropDownItems[fileToolStripMenuItem.DropDownItems.Count - 1] is ToolStripSeparator)){
                var t = fileToolStripMenuItem.DropDownItems[fileToolStripMenuItem.DropDownItems.Count - 1];
                // Every item after the separator comes from makeTSIFromFilename, so its Tag is
                // set.
                if(t.Tag.ToString() != fileName){
                    tmp.Add(t);
                }
                fileToolStripMenuItem.DropDownItems.Remove(t);
            }

            var newT = makeTSIFromFilename(fileName);
            var newName = fileName;
            fileToolStripMenuItem.DropDownItems.Add(newT);

            // The reverse walk restores the old order under the new entry, capped at the
            // nRecentFiles most recent old entries. Example: [A,B,C] and B reopened gives
            // tmp=[C,A], then the menu and CSV become "B,A,C".
            for(int i = tmp.Count - 1; i >= Math.Max(0, tmp.Count - sets.nRecentFiles);i--){
                fileToolStripMenuItem.DropDownItems.Add(tmp[i]);
                newName = newName + "," + tmp[i].Tag?.ToString();
            }
            // The saved CSV holds the new file first and then the kept entries, the order
            // frmMain_Load reads back.
            JIsoStor.setSetting("recentFileCSV",newName);
        }
        private void spcTop_Panel2_Resize(object sender, EventArgs e){
            // Stretches the file info, plot-type and item controls across the right panel.
            int width = spcTop.Panel2.Width;
            this.pnlToolIcons.Width = width;
            this.lblFileInfo.Width = width;
            this.cmbPlotType.Width = width;
            cmbItem.Width = width;
            
        }
        private ToolStripItem makeTSIFromFilename(string filename){
            // Paths over 30 characters are shown as their first 3, then "...", then their last 25;
            // a 40-character path thus shows as 31 characters.
            var name = (filename.Length > 30) ? filename.Substring(0, 3) + "..." + filename.Substring(filename.Length - 25, 25) : filename;
            ToolStripMenuItem recent = new ToolStripMenuItem(name);
            recent.Tag = filename;      // save fileName, rather than storing in the text
            recent.Click += new EventHandler(recentFile_Click);
            return recent;
        }

        /// <summary>
        /// Reads the file header. On failure it logs the error code, hides the right panel and
        /// returns with fileopen false. On success it records the file as recent. With doInit it
        /// rebuilds controls, plot types, items and the work folder; without it, only sets.pp is
        /// rebound to the new wrapper. Both paths then render and restart the zoom history.
        /// </summary>
        public void openFile(string filename, bool doInit = true){
            rf = new fsResultFileWrapper();
            rf.filename = filename;
            int ret = rf.readHeader();
            if(ret != 0){
                fileopen = false;
                this.Text = "fsViewer";
                txtBot.Text = "Read of "+filename+" failed with errorcode "+ret.ToString()+"\r\n";
                toggleRightPanelCtrl(false);
                return;
            }
            //recentFiles
            addRecentFile2Menu(filename);

            fileopen = true;
            if(doInit){
                // clean runs while sets.pp.workFldr still names the previous file's folder; the
                // new folder is set further down.
                clean();
                initCtrls();
                toggleRightPanelCtrl(true);

                this.Text = "fsViewer : " + filename;
                // Only formats below 1000 carry timing and layer data; mesh files show just
                // whether the mesh is orthogonal.
                if(rf.format < 1000){
                    lblFileInfo.Text = fileSum();
                    layerDepth = rf.mInfo.layerDepth();
                    layerThickness = rf.mInfo.dz();
                    elemBathy = rf.mInfo.elemBathy();
                }else{
                    lblFileInfo.Text = ((rf.mInfo.mesh2d.isOrthogonal)? "O":"Not o")+"rthogonal";
                }

                popCmbPlotType();

                // toggleRightPanelCtrl(true) above has just made cmbItem visible, so hiding it
                // here for item-less files takes effect.
                if(rf.items.Length > 0){
                    cmbItem.Items.Clear();
                    foreach(string item in rf.items){
                        cmbItem.Items.Add(item);
                    }
                    if(cmbItem.Items.Count > 0){
                        cmbItem.SelectedIndex = 0;
                    }
                }else{
                    cmbItem.Visible = false;
                }

                // Leaves a pending mesh edit before sets.pp switches to the new file.
                if(this.pnlPlotTools_editmesh.Visible){
                    hndlEditMeshExit();
                }

                sets.pp.workFldr = sets.getCurrentWorkFolder(filename);
                sets.pp.setResultFile(rf);

                showPlotTools();
                cmbPlotType.SelectedIndex = 0;
            }else{
                sets.pp.setResultFile(rf);
            }
            updatePlot();
            // The history restarts with the extent sets.pp holds after this render, as its only
            // entry.
            zoomHist = new List<KeyValuePair<PointF, PointF>>();
            zoomHistIdx = 0;
            zoomHist.Add(new KeyValuePair<PointF, PointF>(sets.pp.plotLL,sets.pp.plotUR));
        }
        /// <summary>
        /// Summary for file info: start time, time step and orthogonality, one per line.
        /// </summary>
        private string fileSum(){
            var sb = new StringBuilder();
            sb.Append("startDT = " + rf.longDT2StrDT(rf.mInfo.startDT) + "\r\n");
            sb.Append("dt = " + rf.mInfo.dt.ToString() + "\r\n");
            sb.Append(((rf.mInfo.mesh2d.isOrthogonal) ? "O" : "Not o") + "rthogonal");
            return sb.ToString();
        }

        /// <summary>
        /// Remembers the open file, shows the settings dialog modally and then reopens that file
        /// with full initialisation.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e){
            var tmpfile = "";
            if (fileopen){
                tmpfile = sets.pp.rf.filename;
            }

            var frm = new frmSettings();
            frm.ShowDialog(this);

            if (fileopen){
                openFile(tmpfile);
            }
        }

        private void infoToolStripMenuItem_Click(object sender, EventArgs e){
            var frm = new frmInfo();
            // The info dialog gets the current path only after some file has been loaded.
            if (rf != null) frm.cf = rf.filename;
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Shows or hides every right-panel control except the strip holding the collapse button,
        /// so the panel can always be expanded again.
        /// </summary>
        private void toggleRightPanelCtrl(bool show){
            foreach(Control ctrl in this.spcTop.Panel2.Controls){
                if(ctrl.Name != "spcTopNavPnl"){
                    ctrl.Visible = show;
                }
            }
        }

        private DateTime intDT2DT(long DT){
            // A null format provider means the current culture is used for parsing.
            return DateTime.ParseExact(rf.longDT2StrDT(DT), dtFmt, null);
        }

        private void hndlEditMeshExit(){
            editm.exit();
        }

        /// <summary>
        /// Hides every bottom tool panel. Then, for an open file, it enables the tool buttons and
        /// shows the panel that suits the selected plot type, and finally resizes the picture box.
        /// Any mesh edit in progress is exited first.
        /// </summary>
        private void showPlotTools(){
            if(fileopen && this.pnlPlotTools_editmesh.Visible){
                hndlEditMeshExit();
            }
            this.pnlPlotTools_area.Visible = false;
            this.pnlPlotTools_ts.Visible = false;
            this.pnlPlotTools_section.Visible = false;
            this.pnlPlotTool_AreaSec.Visible = false;
            this.pnlPlotTools_mesh.Visible = false;
            this.pnlPlotTools_editmesh.Visible = false;
            this.pnlPlotTools_pt.Visible = false;
            this.pnlPlotTools_bathy.Visible = false;
            this.btnZoomTool.Enabled = true;

            if(fileopen){
                switch((plotTypeEnum)this.cmbPlotType.SelectedItem){
                case plotTypeEnum.areaplot:
                case plotTypeEnum.areaplotIntp:
                    btnTSTool.Enabled = true;
                    btnPtTool.Enabled = true;
                    btnSecTool.Enabled = true;
                    int i=-1,j=-1;
                    if(fileopen){
                        var itms = rf.items;
                        i = Array.IndexOf(itms,"u");
                        j = Array.IndexOf(itms,"v");
                    }
                    // Velocity arrows need both u and v; otherwise the option is unchecked and
                    // disabled so updatePlot passes no item pair.
                    if(i>=0 && j>=0){
                        cbPAVelArrows.Enabled = true;
                        velItms = new Tuple<int, int>(i, j);
                    }else{
                        cbPAVelArrows.Enabled = false;
                        cbPAVelArrows.Checked = false;
                        velItms = null;
                    }
                    // While the station tool is on, the station panel takes the place of the area
                    // panel.
                    if(ptTool){
                        pnlPlotTools_pt.Visible = true;
                    }else{
                        pnlPlotTools_area.Visible = true;
                    }
                    break;
                case plotTypeEnum.timeseriesplot:
                    this.pnlPlotTools_ts.Visible = true;
                    btnTSTool.Enabled = false;
                    btnSecTool.Enabled = false;
                    btnPtTool.Enabled = false;
                    break;
                case plotTypeEnum.sectionplot:
                    this.chbABMNumbers.Visible = false;
                    btnTSTool.Enabled = false;
                    btnPtTool.Enabled = false;
                    this.pnlPlotTools_section.Visible = true;
                    btnSecTool.Enabled = false;
                    break;
                case plotTypeEnum.meshplot:
                    btnTSTool.Enabled = false;
                    btnSecTool.Enabled = false;
                    btnPtTool.Enabled = true;
                    if(ptTool){
                        pnlPlotTools_pt.Visible = true;
                    }else{
                        pnlPlotTools_mesh.Visible = true;
                    }
                    break;
                case plotTypeEnum.meshedit:
                    // A new editMesh is built each time meshedit is selected, so earlier
                    // selections and mode state in the old object are gone.
                    editm = new editMesh(sets.pp, pbxPlot, rf.mInfo.mesh2d);
                    cmbEditMeshTria.Items.Clear();
                    cmbEditMeshTria.Text = "";
                    cmbEditMesh_mode.SelectedIndex = 0;

                    lblFileInfo.Text = "Hotkeys:\r\n" +
                                       "    ctrl w : set width 1:1\r\n" +
                                       "    ctrl- : previous zoom\r\n" +
                                       "    ctrl+ : next zoom\r\n" +
                                       "    ctrl : select nodes without click\r\n" +
                                       "    b : select nodes between last 2\r\n" +
                                       "    p : select all in poly of selected\r\n" +
                                       "    ctrl p : select all in poly excl. land\r\n" +
                                       "\r\n" +
                                       "Delete\r\n" +
                                       "    del (alt d) : delete selected\r\n" +
                                       "\r\n" +
                                       "add node (alt n)\r\n" +
                                       "\r\n" +
                                       "add elem (alt e)\r\n" +
                                       "    e : add elem of selected nodes\r\n" +
                                       "\r\n" +
                                       "move node (alt m)\r\n" +
                                       "\r\n" +
                                       "triangulate (alt t)\r\n" +
                                       "\r\n" +
                                       "tools (alt r)\r\n" +
                                       "\r\n" +
                                       "section (alt s)";


                    btnTSTool.Enabled = false;
                    btnSecTool.Enabled = false;
                    btnPtTool.Enabled = false;
                    this.pnlPlotTools_mesh.Visible = true;
                    this.pnlPlotTools_editmesh.Visible = true;
                    break;
                case plotTypeEnum.bathy:
                    this.pnlPlotTools_bathy.Visible = true;
                    this.lblFileInfo.Text = "Click to change bathy value.\r\n" +
                                            "Shift+click to change current value.";

                    // Mesh files never fill elemBathy in openFile, so a zero array with one value
                    // per element is made for editing.
                    if(elemBathy == null){
                        elemBathy = new double[rf.mInfo.mesh2d.noe];
                    }

                    // The default bathy file is the opened path with its extension changed to
                    // "bathy".
                    this.jfc_bathy._fileName = Path.ChangeExtension(this.rf.filename, "bathy");
                    break;
                case plotTypeEnum.abmplot:
                    this.chbABMNumbers.Visible = true;
                    pnlPlotTools_section.Visible = true;
                    break;
                case plotTypeEnum.dcpplot:
                // These plot types always show arrows: the box is forced on and locked, and
                // updatePlot then reads the arrow scale for them.
                case plotTypeEnum.rstplot:
                    cbPAVelArrows.Enabled = false;
                    cbPAVelArrows.Checked = true;
                    pnlPlotTools_area.Visible = true;
                    break;
                default:
                    txtBot.Text = "unsupported plottype.\r\n";
                    break;
                }
            }
            // Runs on every path, so the picture box always fits whichever panels are now visible.
            sizePictBox();
        }

        /// <summary>
        /// Central render. It rebuilds the station markers, dispatches on plot type to a sets.pp
        /// plotting call, writes the ranges those calls return back to the text boxes, and shows
        /// pp's message in the log. useUserBnds matters only for the time-series plot: true uses
        /// the typed axis bounds and false uses pp's current extent. Any exception is reported in a
        /// message box with details in the log.
        /// </summary>
        private void updatePlot(bool useUserBnds = false){
            if(!fileopen){
                return;
            }

            try{
                lblInfo.Text = "";
                lblSetInfo.Text = "";
                // Frees the previous bitmap and gives pp the current picture-box size before
                // drawing.
                initNewImg();
                JTools.disableAllCtrlAndShowHourGlass(this);

                // Station markers are rebuilt from the list on every render; each entry is
                // "name;x;y", and names are drawn only when show names is checked.
                if(ptTool){
                    sets.pp.clearStn();
                    for(int i = 0; i < lstpt_pts.Items.Count; i++){
                        var tmp = lstpt_pts.Items[i].ToString().Split(';');
                        if(chbpt_shownames.Checked){
                            sets.pp.addStn(Convert.ToSingle(tmp[1]), Convert.ToSingle(tmp[2]), tmp[0]);
                        }else{
                            sets.pp.addStn(Convert.ToSingle(tmp[1]), Convert.ToSingle(tmp[2]), "");
                        }
                    }
                }

                double zFrom = 0, zTo = 0;

                switch((plotTypeEnum)cmbPlotType.SelectedItem){

                case plotTypeEnum.areaplot:
                case plotTypeEnum.dcpplot:
                case plotTypeEnum.rstplot:
                    if(cbPAVelArrows.Checked){
                        // A failed parse leaves velArrowScale at 0, since TryParse assigns its
                        // default to the out variable.
                        double.TryParse(this.txtPAVelArrowScale.Text,out sets.pp.velArrowScale);
                    }
                    if( !double.TryParse(txtPAZFrom.Text, out zFrom) ||
                        !double.TryParse(txtPAZTo.Text, out zTo)){
                        MessageBox.Show("Invalid z from/to values","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    }else{
                        // The layer passed on is absolute: the navigator's base plus its index.
                        int LayerIdx = jdnPALayer._Index+jdnPALayer._base;

                        // The label text doubles as the bottom-layer switch that lblPALayer_Click
                        // toggles; -1 asks for the bottom cells.
                        if(lblPALayer.Text == "Bottom Layer"){
                            LayerIdx = -1;
                        }

                        if((plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.areaplot){
                            pbxPlot.Image = sets.pp.areaPlot(cmbItem.SelectedIndex,
                                                            jdnPATimestep._Index,
                                                            LayerIdx,
                                                            (this.cmbPAColors.SelectedItem == null) ? "" : this.cmbPAColors.SelectedItem.ToString(),
                                                            ref zFrom,
                                                            ref zTo,
                                                            this.cbPAOutline.Checked,
                                                            cbPAShowValues.Checked,
                                                            (this.cbPAVelArrows.Checked)?this.velItms: null
                                                            );
                        }else if((plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.rstplot){
                            pbxPlot.Image = sets.pp.restartPlot(jdnPATimestep._Index,
                                                        LayerIdx,
                                                        (this.cmbPAColors.SelectedItem == null) ? "" : this.cmbPAColors.SelectedItem.ToString(),
                                                        ref zFrom,
                                                        ref zTo,
                                                        this.cbPAOutline.Checked,
                                                        cbPAShowValues.Checked);
                        }else{
                            pbxPlot.Image = sets.pp.decoupledPlot(jdnPATimestep._Index,
                                                        LayerIdx,
                                                        (this.cmbPAColors.SelectedItem == null) ? "" : this.cmbPAColors.SelectedItem.ToString(),
                                                        ref zFrom,
                                                        ref zTo,
                                                        this.cbPAOutline.Checked,
                                                        cbPAShowValues.Checked);
                        }
                        // zFrom and zTo go by ref, so the range the plot actually used shows up in
                        // the boxes; this is how Auto Z's 0/0 turns into a real range.
                        txtPAZFrom.Text = zFrom.ToString();
                        txtPAZTo.Text = zTo.ToString();

                        // Depth details appear only for files with more than one layer.
                        if(jdnPALayer._Length > 1){
                            if(LayerIdx < 0){
                                lblSetInfo.Text = "Bottom Cells";
                            }else{
                                lblSetInfo.Text = "Layer depth      : \t" + rf.mInfo.layerDepth()[LayerIdx].ToString("0.##") + "\r\n" +
                                                  "Layer thickness: \t" + rf.mInfo.dz()[LayerIdx].ToString("0.##");
                            }
                        }
                    }
                    

                    break;
                case plotTypeEnum.timeseriesplot:
                    if(useUserBnds){
                        pbxPlot.Image = sets.pp.timeSeriesPlot(cmbItem.SelectedIndex,
                                                               jdnTPLayer._base+jdnTPLayer._Index,
                                                               jdnTPElem._Index,
                                                               dtpTPXaxisMin.Value.ToString(dtFmt),
                                                               dtpTPXaxisMax.Value.ToString(dtFmt),
                                                               Convert.ToSingle(txtTPYaxisMin.Text),
                                                               Convert.ToSingle(txtTPYaxisMax.Text),
                                                               this.addFiles);
                    }else{
                        pbxPlot.Image = sets.pp.timeSeriesPlot(cmbItem.SelectedIndex,
                                                               jdnTPLayer._base+jdnTPLayer._Index,
                                                               jdnTPElem._Index,
                                                               sets.pp.JC.xAxis.double2dt(sets.pp.plotLL.X).ToString(dtFmt),
                                                               sets.pp.JC.xAxis.double2dt(sets.pp.plotUR.X).ToString(dtFmt),
                                                               sets.pp.plotLL.Y,
                                                               sets.pp.plotUR.Y,
                                                               this.addFiles);
                        // The date pickers follow the extent that zoom or pan produced.
                        dtpTPXaxisMin.Value = sets.pp.JC.xAxis.double2dt(sets.pp.plotLL.X);
                        dtpTPXaxisMax.Value = sets.pp.JC.xAxis.double2dt(sets.pp.plotUR.X);
                    }
                    // The Y bounds are always refreshed from pp, whichever branch drew the plot.
                    txtTPYaxisMin.Text = float2niceStr(sets.pp.plotLL.Y);
                    txtTPYaxisMax.Text = float2niceStr(sets.pp.plotUR.Y);

                    break;
                case plotTypeEnum.sectionplot:
                    // Without a section, the user is told and the plot type goes back to the first
                    // entry.
                    if(secCoorLst == null){
                        MessageBox.Show("use areaplot to select a section first.");
                        cmbPlotType.SelectedIndex = 0;
                    }else{
                        sets.pp.JC.outline = this.cbPAOutline.Checked;
                        pbxPlot.Image = sets.pp.sectionPlot(cmbItem.SelectedIndex, 
                                                            jdnSecTimestep._Index, 
                                                            secCoorLst, 
                                                            Convert.ToSingle(txtSecZFrom.Text),
                                                            Convert.ToSingle(txtSecZTo.Text),
                                                            (this.cmbSecPalette.SelectedItem == null) ? "" : this.cmbSecPalette.SelectedItem.ToString(),
                                                            this.cbPAOutline.Checked);
                    }
                    break;
                case plotTypeEnum.meshplot:
                    pbxPlot.Image = sets.pp.meshPlot(chbmesh_elemno.Checked, chbmesh_nodeno.Checked, chbmesh_vfno.Checked, this.chbmesh_bndno.Checked, chbmesh_voronoi.Checked,hlE, hlN, hlF, this.chbEditMeshAddAngles.Checked, this.chbEditMeshAddBathy.Checked);
                    break;
                case plotTypeEnum.meshedit:
                    sets.pp.JC.coastLines = chbEditMeshAddCoast.Checked;
                    pbxPlot.Image = sets.pp.meshPlot(chbmesh_elemno.Checked, chbmesh_nodeno.Checked, chbmesh_vfno.Checked, this.chbmesh_bndno.Checked, chbmesh_voronoi.Checked,hlE, hlN, hlF, this.chbEditMeshAddAngles.Checked, this.chbEditMeshAddBathy.Checked);
                    // The edit overlay is drawn onto the fresh mesh image, and editm's temporary
                    // state is then cleared.
                    editm.draw();

                    editm.resetTmp();
                    break;
                case plotTypeEnum.bathy:
                    if( !double.TryParse(txtBathy_zfrom.Text, out zFrom) ||
                    !double.TryParse(txtBathy_zto.Text, out zTo)){
                        MessageBox.Show("Invalid z from/to values","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    }else{
                        // Bathy always uses the fixed "emPal" palette with outlines on and no
                        // arrows.
                        pbxPlot.Image = sets.pp.areaPlot(elemBathy, "", "emPal", ref zFrom, ref zTo, true, false, null, null, false);
                    }
                    // These lines also run after a failed parse; the boxes then show what the
                    // variables hold, which is 0 for any value not parsed.
                    txtBathy_zfrom.Text = zFrom.ToString();
                    txtBathy_zto.Text = zTo.ToString();
                    break;
                case plotTypeEnum.areaplotIntp:
                     if( !double.TryParse(txtPAZFrom.Text, out zFrom) ||
                        !double.TryParse(txtPAZTo.Text, out zTo)){
                        MessageBox.Show("Invalid z from/to values","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    }else{
                        pbxPlot.Image = sets.pp.areaPlotInterpol(cmbItem.SelectedIndex,
                                                    jdnPATimestep._Index,
                                                    jdnTPLayer._base + jdnPALayer._Index,
                                                    (this.cmbPAColors.SelectedItem == null) ? "" : this.cmbPAColors.SelectedItem.ToString(),
                                                    ref zFrom,
                                                    ref zTo
                                                    );
                    }
                    txtPAZFrom.Text = zFrom.ToString();
                    txtPAZTo.Text = zTo.ToString();
                    break;
                case plotTypeEnum.abmplot:
                    int nAgents = 0;
                    if( !double.TryParse(txtSecZFrom.Text, out zFrom) ||
                        !double.TryParse(txtSecZTo.Text, out zTo)){
                        MessageBox.Show("Invalid z from/to values","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    }else{
                        pbxPlot.Image =  sets.pp.abmPlot(jdnSecTimestep._Index, (this.cmbSecPalette.SelectedItem == null) ? "ocean2pal" : this.cmbSecPalette.SelectedItem.ToString(),zFrom,zTo,this.chbABMNumbers.Checked,out nAgents);
                    }
                    // The count is shown even when parsing failed, in which case it stays 0.
                    lblSetInfo.Text = "No. Agents: " + nAgents.ToString();
                    break;
                default:
                    break;
                }

                if(sets.pp.message != null){
                    txtBot.Text = sets.pp.message + "\r\n";
                }

            }catch(Exception ex){
                MessageBox.Show("An error occured while updating plot.","Plot error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                txtBot.Text = ex.ToString();
            }

            JTools.enbleAllCtrlAndShowDefaultCursor(this);

            // Re-enabling the controls restores the default cursor, so an active time-series or
            // section tool gets its crosshair back.
            if(tsTool || secTool){
                Cursor = Cursors.Cross;
            }
        }

        private void jdnTimestep__indexChanged(int index){
            // Any timestep or layer step redraws with the current extent.
            updatePlot();
        }
        private void jdnLayer__indexChanged(int index){
            updatePlot();
        }

        private void pbxPlot_SizeChanged(object sender,EventArgs e){
            // Mostly muted: sizePictBox clears fileopen while it changes the box size, and
            // spcTop_Panel1_Resize redraws once afterwards.
            updatePlot();
        }

        /// <summary>
        /// The picture box spans Panel1's width and the split height minus the heights of all
        /// visible tool panels; the visible panels are then stacked below it in toolPnls order.
        /// Example: height 452 with the mesh (28) and edit-mesh (51) panels visible gives a box of
        /// 373, mesh at top 373 and edit-mesh at 401.
        /// </summary>
        private void sizePictBox(){
            bool fo = this.fileopen;
            // fileopen is cleared so that the SizeChanged events from the two size assignments do
            // not each render.
            this.fileopen = false;
            this.pbxPlot.Width = spcTop.Panel1.Width;

            int h = 0;
            if(this.toolPnls != null){
                for(int i = 0; i<this.toolPnls.Length;i++){
                    if(toolPnls[i].Visible){
                        h += toolPnls[i].Height;
                    }
                }
            }
            this.pbxPlot.Height = spcTop.Height - h;

            h = 0;
            if(this.toolPnls != null){
                for(int i = 0; i<this.toolPnls.Length;i++){
                    if(toolPnls[i].Visible){
                        toolPnls[i].Top = this.pbxPlot.Height + h;
                        h += toolPnls[i].Height;
                    }
                }
            }
            this.fileopen = fo;
        }
        private void spcTop_Panel1_Resize(object sender, EventArgs e){
            sizePictBox();
            this.updatePlot();
        }

        /// <summary>
        /// Sets the cursor and locks the menu, the item and plot-type combos and the area panel
        /// while a tool is active. The section and station tools also swap the area panel for their
        /// own panel. With state false only the shared controls are unlocked; tool buttons come
        /// back through showPlotTools.
        /// </summary>
        private void handleClickTool(bool state){
            if(state){
                this.Cursor = Cursors.Cross;
            }else{
                this.Cursor = Cursors.Default;
            }

            menuStrip1.Enabled = !state;
            cmbItem.Enabled = !state;
            cmbPlotType.Enabled = !state;
            pnlPlotTools_area.Enabled = !state;

            if(state){ //tool enabled
                if(tsTool){
                    btnSecTool.Enabled = false;
                    btnZoomTool.Enabled = false;
                    btnPtTool.Enabled = false;
                }else if(secTool){
                    btnTSTool.Enabled = false;
                    pnlPlotTools_area.Visible = false;
                    pnlPlotTool_AreaSec.Visible = true;
                    btnSecTool.Enabled = true;
                    btnZoomTool.Enabled = false;
                    btnPtTool.Enabled = false;
                }else if(ptTool){
                    pnlPlotTools_area.Visible = false;
                    pnlPlotTools_pt.Visible = true;
                    btnZoomTool.Enabled = false;
                    btnTSTool.Enabled = false;
                    btnSecTool.Enabled = false;
                }
            }
            sizePictBox();
        }
        private void btnTSTool_Click(object sender, EventArgs e){
            // showPlotTools runs before handleClickTool so that the tool's button locks are
            // applied last.
            tsTool = !tsTool;
            showPlotTools();
            handleClickTool(tsTool);
        }
        private void btnSecTool_Click(object sender, EventArgs e){
            // Turning the tool on starts an empty vertex list and clears the point string; turning
            // it off restores the normal panels.
            secTool = !secTool;
            handleClickTool(secTool);

            if(secTool){
                clickedPts = new List<Point>();
                this.jfcSecPoints._fileName = "";
            }else{
                showPlotTools();
            }

        }
        /// <summary>
        /// Leaves every control disabled; each caller re-enables them after drawing.
        /// </summary>
        private void initNewImg(){
            JTools.disableAllCtrlAndShowHourGlass(this);
            if(this.pbxPlot.Image != null){
                this.pbxPlot.Image.Dispose();
                this.pbxPlot.Image = null;
            }
            sets.pp.setSize(this.pbxPlot.Width,this.pbxPlot.Height);
        }

        /// <summary>
        /// Draws an XOR frame, so drawing the same rectangle twice erases it. The two corners are
        /// ordered into a positive rectangle, e.g. (50,80) and (10,20) give x 10, y 20, width 40,
        /// height 60. The points are converted with the form's PointToScreen and shifted by the
        /// picture box position and the menu height.
        /// </summary>
        void MyDrawReversibleRectangle(Point p1, Point p2){
            Rectangle rc = new Rectangle();
            p1 = PointToScreen(p1);
            p2 = PointToScreen(p2);

            if (p1.X < p2.X){
                rc.X = p1.X;
                rc.Width = p2.X - p1.X;
            }else{
                rc.X = p2.X;
                rc.Width = p1.X - p2.X;
            }

            if (p1.Y < p2.Y){
                rc.Y = p1.Y;
                rc.Height = p2.Y - p1.Y;
            }else{
                rc.Y = p2.Y;
                rc.Height = p1.Y - p2.Y;
            }

            ControlPaint.DrawReversibleFrame(new Rectangle(rc.X + pbxPlot.Left, rc.Y + pbxPlot.Top + this.menuStrip1.Height,
                                           rc.Width, rc.Height), Color.Black, FrameStyle.Dashed);
        }

        /// <summary>
        /// Ends a zoom by erasing the rectangle, zooming pp to the dragged pixels, appending the
        /// new extent to the history and turning the zoom tool off. Ends a pan only if the pointer
        /// moved more than 5 pixels on some axis. Otherwise the release goes to the mesh editor,
        /// which reports whether a redraw is needed.
        /// </summary>
        private void pbxPlot_MouseUp(object sender, MouseEventArgs e){
            if(zoomTool){ //in zoomstate
                this.bHaveMouse = false;
                if (zoomLast.X != -1){
                    //Erase old rectangle
                    MyDrawReversibleRectangle(zoomStart, zoomLast);
                }
                sets.pp.zoom2PixelCoor(this.zoomStart,this.zoomLast);
                // The new extent is appended at the end of the list and becomes current, even
                // after stepping back with ctrl-.
                zoomHist.Add(new KeyValuePair<PointF, PointF>(sets.pp.plotLL, sets.pp.plotUR));
                zoomHistIdx = zoomHist.Count() - 1;

                zoomLast.X = -1;
                zoomLast.Y = -1;
                zoomStart.X = -1;
                zoomStart.Y= -1;
                zoomTool = false;
                handleClickTool(zoomTool);
                updatePlot();
            }else if(bMovePlot){
                bMovePlot = false;
                if(Math.Abs(this.zoomStart.X - e.X) > 5 || Math.Abs(this.zoomStart.Y - e.Y) > 5){ //don't move if we didn't move
                    sets.pp.movePlot(this.zoomStart,new Point(e.X,e.Y));
                    zoomHist.Add(new KeyValuePair<PointF, PointF>(sets.pp.plotLL, sets.pp.plotUR));
                    zoomHistIdx = zoomHist.Count() - 1;
                    updatePlot();
                }

            }else{
                if(this.fileopen && (plotTypeEnum)this.cmbPlotType.SelectedItem == plotTypeEnum.meshedit){
                    if(editm.mouseUp(e.X,e.Y,ModifierKeys)){
                        updatePlot();
                    }
                }
            }
        }
        
        /// <summary>
        /// Values below 0.0001 or above 10000, negatives included, use exponential notation; others
        /// get two decimals, e.g. 12.5 gives "12.50".
        /// </summary>
        private string float2niceStr(float f){
            if(f < 0.0001 || f > 10000){
                return f.ToString("E");
            }else{
                return f.ToString("F");
            }
        }

        /// <summary>
        /// During a zoom drag, erases the old rectangle and draws the new one. During a pan it does
        /// nothing. Otherwise it shows a coordinate readout in lblInfo for area, mesh, edit and
        /// bathy plots; the area readout adds the element, cell number and cell depths.
        /// </summary>
        private void pbxPlot_MouseMove(object sender, MouseEventArgs e){
            
            if(bHaveMouse){ //in zoomstate
                Point ptCurrent = new Point(e.X, e.Y);


                if (zoomLast.X != -1){
                    //Erase old rectangle
                    MyDrawReversibleRectangle(zoomStart, zoomLast);
                }
                zoomLast = ptCurrent;
                MyDrawReversibleRectangle(zoomStart, ptCurrent);

            }else if(bMovePlot){
            }else{
                if(fileopen && ((plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.areaplot || (plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.meshplot)){
                    var coor = sets.pp.pixelCoor2GraphCoor(e.X,e.Y);
                    if( (plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.areaplot){
                        var elemId = sets.pp.pixelCoor2elemID(e.X,e.Y);
                        if( elemId >= 0){
                            // With layerType 1 the layer tables are scaled by the element's bathy,
                            // otherwise they are used as they are. Example: bathy 20, depth 0.5,
                            // thickness 0.1 give center 10 and thickness 2, shown as 9 / 10 / 11.
                            var layIdx = jdnPALayer._Index + jdnPALayer._base;
                            double layCenter;
                            double laythick;
                            if(rf.mInfo.layerType == 1){
                                layCenter = elemBathy[elemId]*layerDepth[layIdx];
                                laythick = elemBathy[elemId]*layerThickness[layIdx];
                            }else{
                                layCenter = layerDepth[layIdx];
                                laythick = layerThickness[layIdx];
                            }
                            lblInfo.Text = "("+coor.X.ToString("#.####")+","+coor.Y.ToString("#.####")+")"+
                                    "\r\nElemNo " + elemId.ToString() + " CellNo " + sets.pp.getCellIdx(elemId,layIdx)+
                                    "\r\nCell depth:: " + (layCenter -laythick/2).ToString("0.##")+
                                    " / " + (layCenter).ToString("0.##")+
                                    " / " + (layCenter+laythick/2).ToString("#.##")+
                                    "\r\nBathy: "  +elemBathy[elemId].ToString("0.##");
                        }else{
                            lblInfo.Text = "("+coor.X.ToString("#.####")+","+coor.Y.ToString("#.####")+")";
                        }
                    }else{
                        lblInfo.Text = "("+coor.X.ToString("#.####")+","+coor.Y.ToString("#.####")+")";
                    }
                }else if(fileopen && (plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.meshedit){
                    editm.mouseMove(e.X,e.Y,ModifierKeys);
                    var coor = sets.pp.pixelCoor2GraphCoor(e.X,e.Y);
                    lblInfo.Text = "("+coor.X.ToString("#.####")+","+coor.Y.ToString("#.####")+")";
                }else if(fileopen && (plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.bathy){
                    var elemId = sets.pp.pixelCoor2elemID(e.X,e.Y);
                    if( elemId >= 0){
                        lblInfo.Text = "ElemNo " + elemId.ToString()+ "\r\nBathy: "  +elemBathy[elemId].ToString("0.##");
                        // Holding Shift copies the value under the pointer into the current-value
                        // box, so the next click paints that value.
                        if(ModifierKeys == Keys.Shift){
                            txtBathy_curVal.Text = elemBathy[elemId].ToString();
                        }
                    }else{
                        var coor = sets.pp.pixelCoor2GraphCoor(e.X,e.Y);
                        lblInfo.Text = "("+coor.X.ToString("#.####")+","+coor.Y.ToString("#.####")+")";
                    }
                }
            }
        }
        /// <summary>
        /// Appends the current readout to the log. It then starts a zoom drag, or runs the active
        /// tool's click, or hands the press to the mesh editor or the bathy painter, or starts a
        /// pan.
        /// </summary>
        private void pbxPlot_MouseDown(object sender, MouseEventArgs e){
            this.txtBot.Text += lblInfo.Text + "\r\n";
            if(zoomTool){
                this.bHaveMouse = true;
                zoomStart.X = e.X;
                zoomStart.Y = e.Y;
                zoomLast.X = -1;
                zoomLast.Y = -1;
            }else if(tsTool || secTool || ptTool){ //tool selected
                if(ptTool){
                    var coor = sets.pp.pixelCoor2GraphCoor(e.X,e.Y);
                    addPt("",coor.X.ToString(),coor.Y.ToString());
                }else if((plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.areaplot){
                    if(tsTool){
                        // Turns the tool off, then switches to the time-series type while fileopen
                        // is false so the change handler does not render. It plots directly at the
                        // clicked pixel; the call returns the nearest element and may adjust the
                        // layer by ref.
                        btnTSTool_Click(this,new EventArgs());   //disable self
                        fileopen = false;
                        cmbPlotType.SelectedItem = plotTypeEnum.timeseriesplot;
                        fileopen = true;
                        showPlotTools();
                        initNewImg();

                        int nearestElem;
                        int layerIdx = jdnPALayer._Index;
                        pbxPlot.Image = sets.pp.timeSeriesPlotFromPixelCoor(cmbItem.SelectedIndex,e.X,e.Y,ref layerIdx,out nearestElem);
                        jdnTPElem._Index = nearestElem;


                        // ebli gives each element's first valid layer, which becomes the layer
                        // navigator's base so that only existing layers can be chosen.
                        if(sets.pp.ebli != null){
                            jdnTPLayer._base = sets.pp.ebli[jdnTPElem._Index];
                            jdnTPLayer._Length =rf.mInfo.nol - sets.pp.ebli[jdnTPElem._Index];
                        }
                        // Turns the absolute layer from the plot call into an index relative to
                        // that base.
                        jdnPALayer._Index = layerIdx - jdnTPLayer._base;
                        txtTPYaxisMin.Text = float2niceStr(sets.pp.plotLL.Y);
                        txtTPYaxisMax.Text = float2niceStr(sets.pp.plotUR.Y);
                        jdnTPLayer._Index = jdnPALayer._Index;                 

                        zoomHist.Clear();
                        zoomHist.Add(new KeyValuePair<PointF, PointF>(sets.pp.plotLL, sets.pp.plotUR));
                        zoomHistIdx = 0;
                        if(sets.pp.message != null)
                        {
                            txtBot.Text = sets.pp.message + "\r\n";
                        }
                        JTools.enbleAllCtrlAndShowDefaultCursor(this);
                    }else if(secTool){
                        // Each click adds a vertex and draws a red dot and a segment straight onto
                        // the screen; the next render wipes these marks.
                        clickedPts.Add(new Point(e.X,e.Y));

                        var gfx = this.pbxPlot.CreateGraphics();
                        var pn = new Pen(Color.Red,3);
                        gfx.DrawEllipse(pn,e.X,e.Y,3,3);

                        if(clickedPts.Count>1){
                            gfx.DrawLine(pn,clickedPts[clickedPts.Count-2],new Point(e.X,e.Y));
                        }
                        pn.Dispose();
                        gfx.Dispose();

                        string tmp = "";
                        for(int i=0; i<clickedPts.Count;i++){
                            tmp += "("+clickedPts[i].X.ToString()+","+clickedPts[i].Y.ToString()+"),";
                        }
                        
                        // The list has at least the point just added, so the trailing comma always
                        // exists.
                        tmp = tmp.Substring(0,tmp.Length-1);
                        // secTool is false during the assignment, so
                        // jfcSecPoints__selectedIndexChanged, if it runs, does not redraw or
                        // re-parse.
                        secTool=false;
                        this.jfcSecPoints._fileName = tmp; //this may set secTool true
                        secTool=true;

                    }
                }
            }else{ //doing something with the plot
                if(this.fileopen && (plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.meshedit){
                    if(editm.mouseDown(e.X,e.Y,ModifierKeys)){
                        updatePlot();
                    }
                    // && binds tighter than ||, so a pan starts when the mode is neither 3 nor 7,
                    // or when submode is non-zero.
                    if(editm.mode != 3 && editm.mode !=7 || editm.submode != 0){ //draged node || draged voronoi-facelabel
                        bMovePlot = true;
                        this.Cursor = Cursors.Hand;
                        zoomStart.X = e.X;
                        zoomStart.Y = e.Y;
                    }
                }else{
                    if(this.fileopen && (plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.bathy){
                        var elemId = sets.pp.pixelCoor2elemID(e.X,e.Y);
                        if( elemId >= 0){
                            elemBathy[elemId] = Convert.ToDouble(this.txtBathy_curVal.Text);
                            updatePlot();
                        }else{
                            bMovePlot = true;
                            this.Cursor = Cursors.Hand;
                            zoomStart.X = e.X;
                            zoomStart.Y = e.Y;
                        }
                    }else{
                        bMovePlot = true;
                        this.Cursor = Cursors.Hand;
                        zoomStart.X = e.X;
                        zoomStart.Y = e.Y;
                    }
                }
            }
         }

        /// <summary>
        /// A new plot type starts from pp's full extent with no history, stations or extra files,
        /// then redraws with the typed bounds.
        /// </summary>
        private void cmbPlotType_SelectedIndexChanged(object sender, EventArgs e){
            sets.pp.resetZoom();
            if (zoomHist != null){
                zoomHist.Clear();
                zoomHistIdx = 0;
            }
            sets.pp.clearStn();
            addFiles.Clear();
            showPlotTools();
            updatePlot(true);
        }

        private void btnTPReset_Click(object sender, EventArgs e){
            // Puts the time-series axes back to the whole record and redraws with these typed
            // bounds.
            txtTPYaxisMin.Text = "1";
            txtTPYaxisMax.Text = "0";
            dtpTPXaxisMin.Value = intDT2DT(rf.mInfo.startDT);
            dtpTPXaxisMax.Value = intDT2DT(rf.mInfo.startDT + (rf.mInfo.nt-1)*rf.mInfo.dt);
            sets.pp.resetZoom();
            showPlotTools();
            updatePlot(true);
        }
        /// <summary>
        /// Keeps the same absolute layer when the element changes, raised to the new element's
        /// first valid layer. Example: layer 2 on an element whose ebli is 4 gives base 4, length
        /// nol-4 and index 0.
        /// </summary>
        private void jdnTPElem__indexChanged(int index){
            if(sets.pp.ebli != null){
                int layer = jdnTPLayer._base + jdnTPLayer._Index;
                jdnTPLayer._base = sets.pp.ebli[jdnTPElem._Index];
                jdnTPLayer._Length = rf.mInfo.nol - sets.pp.ebli[jdnTPElem._Index];
                // After a base change the same layer is kept, raised to the element's first
                // valid layer; the index counts from that base.
                if(layer < jdnTPLayer._base){
                    layer = jdnTPLayer._base;
                }
                jdnTPLayer._Index = layer - jdnTPLayer._base;
            }
            updatePlot();
        }

        private void jdnTPLayer__indexChanged(int index){
            updatePlot();
        }

        private void pbxPlot_Paint(object sender, PaintEventArgs e){

        }

        /// <summary>
        /// Finishes the section tool. fileopen stays false while the plot type is changed. The
        /// section z range is copied from the area plot, and the section is plotted from the
        /// clicked pixels, which also fills secCoorLst. The plot-type list is rebuilt so it
        /// includes the section plot, which is then selected; the last line turns the tool off.
        /// </summary>
        private void btnSecOk_Click(object sender, EventArgs e){
            this.fileopen = false;
            // Adds the current point string to the combo's history list.
            this.jfcSecPoints._addCurrentToList();
            showPlotTools();
            initNewImg();
            txtSecZFrom.Text = this.txtPAZFrom.Text;
            txtSecZTo.Text = this.txtPAZTo.Text;

            sets.pp.resetZoom(); // the section gets axes of its own, not the area plot's zoom
            pbxPlot.Image = sets.pp.sectionPlotFromPixelCoor(cmbItem.SelectedIndex,
                                                             jdnPATimestep._Index,
                                                             clickedPts,
                                                             Convert.ToSingle(txtSecZFrom.Text),
                                                             Convert.ToSingle(txtSecZTo.Text),
                                                             out secCoorLst,
                                                             (this.cmbSecPalette.SelectedItem == null) ? "" : this.cmbSecPalette.SelectedItem.ToString()
                                                             );
            // The section coordinates go to the log as a comma-joined list.
            txtBot.Text = String.Join(",",secCoorLst.ToArray()) + "\r\n";
            if(sets.pp.message != null){
                txtBot.Text += sets.pp.message+"\r\n";
            }
            popCmbPlotType();
            cmbPlotType.SelectedItem = plotTypeEnum.sectionplot;
            this.fileopen = true;
            JTools.enbleAllCtrlAndShowDefaultCursor(this);
            // The tool is on here, so this toggle turns it off and restores the tool panels.
            btnSecTool_Click(this, new EventArgs());    //disable self
        }

        private void btnSecCancel_Click(object sender, EventArgs e){
            // Turns the tool off and redraws, wiping any vertices drawn on screen.
            btnSecTool_Click(this, new EventArgs());    //disable self
            showPlotTools();
            updatePlot();
        }

        private void doRefresh(object sender, EventArgs e){
            // Redraws with the typed bounds, which only the time-series plot reads.
            updatePlot(true);
        }

        /// <summary>
        /// In edit mode the mesh editor reloads its mesh; in all modes the highlights and zoom are
        /// cleared before the redraw.
        /// </summary>
        private void doReset(object sender, EventArgs e){
            if(fileopen && (plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.meshedit){
                editm.initMesh();
            }
            hlE = -1;
            hlF = -1;
            hlN = -1;
            sets.pp.resetZoom();
            updatePlot();
        }

        /// <summary>
        /// Acts only while the section tool is on. It redraws to wipe old marks, then parses the
        /// point string back into pixels and draws it. Example: "(10,20),(30,40)" becomes
        /// "10,20),(30,40" after trimming and splits on "),(" into "10,20" and "30,40".
        /// </summary>
        private void jfcSecPoints__selectedIndexChanged(object sender, EventArgs e){
            if(secTool){
                updatePlot();

                this.clickedPts = new List<Point>();
                var tmp = this.jfcSecPoints._fileName.TrimStart('(').TrimEnd(')').Split(new string[]{"),("},StringSplitOptions.None);
                foreach(string pt in tmp){
                    clickedPts.Add(new Point(Convert.ToInt32(pt.Substring(0,pt.IndexOf(','))),Convert.ToInt32(pt.Substring(pt.IndexOf(',')+1))));
                }
                //draw points and lines
                Graphics gfx = this.pbxPlot.CreateGraphics();
                var pn = new Pen(Color.Red,3);
                for(int i = 0; i<this.clickedPts.Count;i++){
                    gfx.DrawEllipse(pn,clickedPts[i].X,clickedPts[i].Y,3,3);
                    if(i>0){
                        gfx.DrawLine(pn,clickedPts[i-1],clickedPts[i]);
                    }
                }
                pn.Dispose();
                gfx.Dispose();
            }
        }

        private void jdnSecTimestep__indexChanged(int index){
            updatePlot();
        }

        private void btnZoomTool_Click(object sender, EventArgs e){
            // Each click turns the zoom tool on or off; the next drag in zoom mode sets the new
            // extent.
            zoomTool = ! zoomTool;
            handleClickTool(zoomTool);
        }

        /// <summary>
        /// KeyPreview is on, so Ctrl+C copies the plot image from anywhere in the form; the base
        /// call still raises KeyDown.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e){
            if(e.KeyCode == Keys.C && e.Modifiers == Keys.Control){
                Clipboard.SetData(DataFormats.Bitmap, pbxPlot.Image);
            }
 
            base.OnKeyDown(e);
        }
        /// <summary>
        /// Keyboard commands apply only while a file is open: window sizing, the zoom history,
        /// zoom-out during the zoom tool, and the mesh-edit hotkeys.
        /// </summary>
        private void frmMain_KeyDown(object sender, KeyEventArgs e){
            if(fileopen){

                if(e.Modifiers.HasFlag(Keys.Control)){
                    if(e.KeyCode == Keys.W){
                        // wx and wy are pixels per graph unit on each axis. The form width is
                        // changed so the picture box width becomes width*wy/wx - 20. Example: 700
                        // pixels with wx 10 and wy 5 gives 330. The width is changed only if it
                        // stays at least 100 pixels inside the screen.
                        float wx = (float)(sets.pp.pixelUR.X - sets.pp.pixelLL.X)/(sets.pp.plotUR.X - sets.pp.plotLL.X);                       
                        float wy = (float)(sets.pp.pixelLL.Y - sets.pp.pixelUR.Y)/(sets.pp.plotUR.Y - sets.pp.plotLL.Y); 
                       int tmp = (int)(pbxPlot.Width*wy/wx) - 20;
                        if (tmp + spcTop.Panel2.Width < Screen.FromControl(this).Bounds.Width-100){
                            this.Width = tmp + spcTop.Panel2.Width;
                        }
                    }else if(e.KeyCode == Keys.OemMinus){ //previous zoom
                        // Steps back only while an earlier entry exists.
                        if(zoomHist.Count > 0 && zoomHistIdx > 0){
                            zoomHistIdx--;
                            sets.pp.plotLL = zoomHist[zoomHistIdx].Key;
                            sets.pp.plotUR = zoomHist[zoomHistIdx].Value;
                            updatePlot();
                        }
                    }else if(e.KeyCode == Keys.Oemplus){ // next zoom
                        if(zoomHistIdx < zoomHist.Count - 1){
                            zoomHistIdx++;
                            sets.pp.plotLL = zoomHist[zoomHistIdx].Key;
                            sets.pp.plotUR = zoomHist[zoomHistIdx].Value;
                            updatePlot();
                        }
                    }
                }

                // Doubles the extent around its center. Example: (0,0)-(10,4) becomes
                // (-5,-2)-(15,6).
                if(zoomTool && e.KeyCode == Keys.OemMinus){ //zooming out
                    float dx = (sets.pp.plotUR.X - sets.pp.plotLL.X)/2;
                    float dy = (sets.pp.plotUR.Y - sets.pp.plotLL.Y)/2;
                    sets.pp.plotLL.X -= dx;
                    sets.pp.plotLL.Y -= dy;
                    sets.pp.plotUR.X += dx;
                    sets.pp.plotUR.Y += dy;
                    updatePlot();
                }

                //meshedit hotkeys
                if((plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.meshedit){
                    if(e.Modifiers.HasFlag(Keys.Alt)){
                        // Alt hotkeys pick modes by their position in cmbEditMesh_mode's list;
                        // "move voronoi" (7) has no hotkey.
                        switch(e.KeyCode){
                        case Keys.R:
                            cmbEditMesh_mode.SelectedIndex = 5;
                            break;
                        case Keys.D:
                            cmbEditMesh_mode.SelectedIndex = 0;
                            break;
                        case Keys.N:
                            cmbEditMesh_mode.SelectedIndex = 1;
                            break;
                        case Keys.E:
                            cmbEditMesh_mode.SelectedIndex = 2;
                            break;
                        case Keys.M:
                            cmbEditMesh_mode.SelectedIndex = 3;
                            break;
                        case Keys.T:
                            cmbEditMesh_mode.SelectedIndex = 4;
                            break;
                        case Keys.S:
                            cmbEditMesh_mode.SelectedIndex = 6;
                            break;
                        default:
                            break;
                        }
                    }else if(editm.keyDown(e.KeyCode,e.Modifiers)){
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        updatePlot();
                    }
                }
            }
        }

        /// <summary>
        /// Only file drops are accepted, as copies.
        /// </summary>
        private void frmMain_DragEnter(object sender, DragEventArgs e){
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else 
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// In a time-series plot every dropped file is added for the time-series plot and the plot
        /// is redrawn; otherwise only the first dropped path is opened.
        /// </summary>
        private void frmMain_DragDrop(object sender, DragEventArgs e){
            Array paths = (System.Array)e.Data.GetData(DataFormats.FileDrop);
            if (paths != null){
                if(this.cmbPlotType.SelectedItem != null && (plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.timeseriesplot){
                    for(int i = 0;i<paths.Length;i++){
                        this.addFiles.Add(paths.GetValue(i).ToString());
                    }
                    updatePlot();
                }else{
                    var fileName = paths.GetValue(0).ToString();
                    this.Activate();
                    openFile(fileName);
                }
            }
        }

        /// <summary>
        /// Sets one highlight by the chosen kind; the other two keep their earlier values until
        /// doReset.
        /// </summary>
        private void btnMesh_find_Click(object sender, EventArgs e){
            if( cmbMesh_find.SelectedIndex == 0){
                hlE = Convert.ToInt32(txtMesh_find.Text);
            }else if(cmbMesh_find.SelectedIndex == 1){
                hlN = Convert.ToInt32(txtMesh_find.Text);
            }else if(cmbMesh_find.SelectedIndex == 2){
                hlF = Convert.ToInt32(txtMesh_find.Text);
            }
            updatePlot();
        }

        private void cbPAOutline_CheckedChanged(object sender, EventArgs e){
            updatePlot();
        }

        private void cbPAShowValues_CheckedChanged(object sender, EventArgs e){
            updatePlot();
        }

        private void btnPtTool_Click(object sender, EventArgs e){
            // Turning the tool on clears pp's stations; the list entries come back on the next
            // render.
            ptTool = !ptTool;
            showPlotTools();
            handleClickTool(ptTool);

            if(ptTool){
                sets.pp.clearStn();
            }
        }

        private void pbxPlot_MouseEnter(object sender, EventArgs e){
            if(ptTool){
                Cursor = Cursors.Cross;
            }
        }
        private void pbxPlot_MouseLeave(object sender, EventArgs e){
            if(ptTool){
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Unnamed points get "pt" plus the current count, e.g. "pt2" for the third. Selecting the
        /// new entry fills the edit fields and redraws through SelectedIndexChanged.
        /// </summary>
        private void addPt(string name,string xc, string yc){
            if(name == ""){
                name = "pt" + lstpt_pts.Items.Count.ToString();
            }
            this.lstpt_pts.Items.Add(name + ";" + xc + ";" +  yc);
            this.lstpt_pts.SelectedIndex = this.lstpt_pts.Items.Count-1;
        }
        
        private void lstpt_pts_SelectedIndexChanged(object sender, EventArgs e){
            if(this.lstpt_pts.SelectedItem == null) return;
            var tmp = this.lstpt_pts.SelectedItem.ToString().Split(';');
            txtpt_name.Text = tmp[0];
            txtpt_lon.Text = tmp[1];
            txtpt_lat.Text = tmp[2];
            // Shows which element contains the station's coordinates.
            lblpt_info.Text = "Elem " + sets.pp.graphCoor2elemID(Convert.ToSingle(tmp[1]),Convert.ToSingle(tmp[2])).ToString();
            updatePlot();
        }

        private void btnpt_save_Click(object sender, EventArgs e){
            // Setting SelectionMode to None clears the selection while the entry is replaced;
            // reselecting the index afterwards refreshes the fields and redraws.
            int index = this.lstpt_pts.SelectedIndex;
            if(index >= 0){
                this.lstpt_pts.SelectionMode = SelectionMode.None;
                this.lstpt_pts.Items[index] = txtpt_name.Text + ";" + txtpt_lon.Text + ";" + txtpt_lat.Text;
                this.lstpt_pts.SelectionMode = SelectionMode.One;
                this.lstpt_pts.SelectedIndex = index;
            }else{
                txtBot.Text+= "\r\nselect a station first.";
            }
        }

        private void chbpt_shownames_CheckedChanged(object sender, EventArgs e){
            updatePlot();
        }

        /// <summary>
        /// Delete removes the selected station and selects the first remaining one.
        /// </summary>
        private void lstpt_pts_KeyDown(object sender, KeyEventArgs e){
            var index = this.lstpt_pts.SelectedIndex;
            if(e.KeyCode == Keys.Delete && index >= 0){
                this.lstpt_pts.SelectionMode = SelectionMode.None;
                this.lstpt_pts.Items.RemoveAt((index));
                this.lstpt_pts.SelectionMode = SelectionMode.One;
                if(this.lstpt_pts.Items.Count > 0){
                    this.lstpt_pts.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// The '.' key removes a station the same way as Delete.
        /// </summary>
        private void lstpt_pts_KeyPress(object sender, KeyPressEventArgs e){
            var index = this.lstpt_pts.SelectedIndex;
            if(e.KeyChar == '.' && index >= 0){
                this.lstpt_pts.SelectionMode = SelectionMode.None;
                this.lstpt_pts.Items.RemoveAt((index));
                this.lstpt_pts.SelectionMode = SelectionMode.One;
                if(this.lstpt_pts.Items.Count > 0){
                    this.lstpt_pts.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Both bounds are set to 0 before the redraw; the plot call's by-ref range then fills the
        /// boxes.
        /// </summary>
        private void btnPAAutoZScale_Click(object sender, EventArgs e){
            this.txtPAZFrom.Text = "0";
            this.txtPAZTo.Text = "0";
            updatePlot();
        }

        private void btnPAReset_Click(object sender, EventArgs e){
            // Restores the file's default navigator and palette settings and the full extent.
            initCtrls();
            sets.pp.resetZoom();
            updatePlot();
        }

        private void btnEditMesh_save_Click(object sender, EventArgs e){
            // Panels are rebuilt and the plot redrawn only when the editor reports a successful
            // save.
            if(editm.save()){
                showPlotTools();
                updatePlot();
            }
        }

        /// <summary>
        /// Rereads the file without resetting controls, which drops in-memory mesh changes. The
        /// editor is then pointed at the reread mesh, and meshedit is selected again.
        /// </summary>
        private void btnEditMesh_Cancel_Click(object sender, EventArgs e){
            openFile(this.rf.filename, false);
            if((plotTypeEnum)cmbPlotType.SelectedItem == plotTypeEnum.meshedit){
                editm.setRefs(sets.pp,pbxPlot,rf.mInfo.mesh2d);
            }
            cmbPlotType.SelectedIndex = cmbPlotType.Items.IndexOf(plotTypeEnum.meshedit);
        }

        /// <summary>
        /// The triangulation, tools and section subpanels share one spot; modes 4, 5 and 6 show one
        /// each, and all other modes show none.
        /// </summary>
        private void cmbEditMesh_mode_SelectedIndexChanged(object sender, EventArgs e){
            editm.mode = cmbEditMesh_mode.SelectedIndex;
            updatePlot();
            this.pnlEditMeshTria.Visible = editm.mode == 4;
            this.pnlEditMeshTools.Visible = editm.mode == 5;
            this.pnlEditMeshSection.Visible = editm.mode == 6;
        }

        /// <summary>
        /// Expects one value per line and exactly one line per element; any other count only leaves
        /// a log message. The z range is set to the floor of the minimum and maximum, e.g. 2.7 and
        /// 31.2 give 2 and 31.
        /// </summary>
        private void loadBathy(string filename){
            if(File.Exists(filename)){
                var tmp = File.ReadAllLines(filename);
                if(tmp.Length != rf.mInfo.mesh2d.noe){
                    txtBot.Text = "Bathy interpolation not implemented.";
                    return;
                }

                double min = Double.MaxValue, max = Double.MinValue;
                for(int i = 0; i < tmp.Length; i++){
                    elemBathy[i] = Convert.ToDouble(tmp[i]);
                    if(elemBathy[i] < min){min = elemBathy[i];}
                    if(elemBathy[i] > max){max = elemBathy[i];}
                }
                this.txtBathy_zfrom.Text = Math.Floor(min).ToString();
                this.txtBathy_zto.Text = Math.Floor(max).ToString();
                updatePlot();
            }else{
                txtBot.Text = "No such file: '" + filename + "'";
            }
        }

        private void jfc_bathy__selectedIndexChanged(object sender, EventArgs e){
            // Bathy files load only while the bathy plot type is active.
            if(this.cmbPlotType.SelectedItem != null && (plotTypeEnum)this.cmbPlotType.SelectedItem == plotTypeEnum.bathy){
                this.loadBathy(this.jfc_bathy._fileName);
            }
        }

        private void btnBathy_cancel_Click(object sender, EventArgs e){
            // Zeroes all values and reloads the file; if it is missing, the values stay zero.
            elemBathy = new double[rf.mInfo.mesh2d.noe];
            loadBathy(this.jfc_bathy._fileName);
        }

        private void btnBathy_save_Click(object sender, EventArgs e){
            // Writes one value per line, the layout loadBathy reads back.
            if(MessageBox.Show("Overwrite '"+this.jfc_bathy._fileName+"'?","Alert",MessageBoxButtons.YesNo) == DialogResult.No){
                return;
            }
            File.WriteAllText(this.jfc_bathy._fileName,String.Join("\r\n",elemBathy));
            txtBot.Text = this.jfc_bathy._fileName + " saved.";
        }

        private void btnBathy_reset_Click(object sender, EventArgs e){
            // Returns to the full extent and redraws.
            sets.pp.resetZoom();
            showPlotTools();
            updatePlot();
        }

        /// <summary>
        /// Delete removes the selected polygon's nodes in the editor and refreshes the list.
        /// </summary>
        private void cmbEditMeshTria_KeyDown(object sender, KeyEventArgs e){
            if(e.KeyCode == Keys.Delete){
                editm.emp.delNodes(this.cmbEditMeshTria.SelectedIndex);
                this.cmbEditMeshTria.Items.Remove(this.cmbEditMeshTria.SelectedIndex);
                updateCmbEditMeshTria();
                if(this.cmbEditMeshTria.Items.Count > 0){
                    this.cmbEditMeshTria.SelectedIndex = 0;
                }
            }
        }

        private void cmbEditMeshTria_SelectedIndexChanged(object sender, EventArgs e){
            editm.selectPoly(this.cmbEditMeshTria.SelectedIndex);
            updatePlot();
        }

        /// <summary>
        /// The new island entry is selected at the end of the list; adding land selects the first
        /// entry.
        /// </summary>
        private void btnEditMeshTria_addIsland_Click(object sender, EventArgs e){
            editm.setPoly(false);
            updateCmbEditMeshTria();
            this.cmbEditMeshTria.SelectedIndex = this.cmbEditMeshTria.Items.Count -1;
        }

        private void btnEditMeshTria_addLand_Click(object sender, EventArgs e){
            editm.setPoly(true);
            updateCmbEditMeshTria();
            if(this.cmbEditMeshTria.Items.Count > 0){
                this.cmbEditMeshTria.SelectedIndex = 0;
            }
        }

        private void btnEditMeshTria_Click(object sender, EventArgs e){
            // An empty return means success; any other text is the error detail and goes to the
            // log.
            JTools.disableAllCtrlAndShowHourGlass(this);
            string tmp = editm.triangulate(txtEditMeshTriaOpt.Text);
            JTools.enbleAllCtrlAndShowDefaultCursor(this);
            if(tmp != ""){
                MessageBox.Show("Triangulation failed. See Infobox for details.","Triangulation failed",MessageBoxButtons.OK,MessageBoxIcon.Error);
                txtBot.Text = tmp;
            }
            updatePlot();
        }

        /// <summary>
        /// Rebuilds the combo from the editor's polygon names in their order.
        /// </summary>
        private void updateCmbEditMeshTria(){
            this.cmbEditMeshTria.Items.Clear();
            var polyNames = editm.emp.polyNames;
            foreach(string poly in polyNames){
                this.cmbEditMeshTria.Items.Add(poly);
            }
        }
        private void btnEditMesh_clearSel_Click(object sender, EventArgs e){
            editm.resetSel();
            updatePlot();
        }
        /// <summary>
        /// All three fields must parse, or the run stops with a message. The editor returns error
        /// text, and an empty string means success.
        /// </summary>
        private void btnEditMeshSectionGo_Click(object sender, EventArgs e){
 
            int nLength;
            if(!int.TryParse(this.txtEditMeshSectionNLength.Text,out nLength)){
                MessageBox.Show("Invalid nLength value.");
                return;
            }

            int nWidth;
            if(!int.TryParse(this.txtEditMeshSectionNWidth.Text,out nWidth)){
                MessageBox.Show("Invalid nWidth value.");
                return;
            }

            double sWidth = -1;
            if(!double.TryParse(this.txtEditMeshSectionSWidth.Text,out sWidth)){
                MessageBox.Show("Invalid width value.");
                return;
            }


            string tmp = editm.addSquareSec(nLength,nWidth,sWidth);
            if(tmp != ""){
                MessageBox.Show("Square section failed.","Square section failed",MessageBoxButtons.OK,MessageBoxIcon.Error);
                txtBot.Text = tmp;
            }
            updatePlot();
        }

        private void chbEditMeshAddBathy_CheckedChanged(object sender, EventArgs e){
            // Bathy and Angles overlays exclude each other; unchecking the other box raises its
            // own handler, which also redraws.
            if(this.chbEditMeshAddBathy.Checked && this.chbEditMeshAddAngles.Checked){
                this.chbEditMeshAddAngles.Checked = false;
            }
            updatePlot();
        }

        /// <summary>
        /// The floating multiline box edits the option string; its text is copied back to the small
        /// box when the pointer leaves.
        /// </summary>
        private void txtEditMeshTriaOptFloat_MouseLeave(object sender, EventArgs e){ //mouse left
            this.txtEditMeshTriaOpt.Text = this.txtEditMeshTriaOptFloat.Text;
            this.txtEditMeshTriaOptFloat.Visible = false;
        }

        /// <summary>
        /// Places the large box over the small one, centered on its top edge. Example: panel top
        /// 174, subpanel top 0, box top 27 and height 132 give 174+0+27-66 = 135.
        /// </summary>
        private void txtEditMeshTriaOpt_MouseEnter(object sender, EventArgs e){     //mouse entered
            this.txtEditMeshTriaOptFloat.Visible = true;
            this.txtEditMeshTriaOptFloat.Left = this.pnlEditMeshTria.Left + this.pnlPlotTools_editmesh.Left + this.txtEditMeshTriaOpt.Left;
            this.txtEditMeshTriaOptFloat.Top = this.pnlPlotTools_editmesh.Top + this.pnlEditMeshTria.Top + this.txtEditMeshTriaOpt.Top - this.txtEditMeshTriaOptFloat.Height/2;
            this.txtEditMeshTriaOptFloat.Text = this.txtEditMeshTriaOpt.Text;

        }

        private void chbABMNumbers_CheckedChanged(object sender, EventArgs e){
            updatePlot();
        }

        private void lblPALayer_Click(object sender, EventArgs e){
            // Hiding the layer navigator also switches the label, and updatePlot reads that label
            // text as the bottom-layer switch.
            this.jdnPALayer.Visible = !this.jdnPALayer.Visible;

            if(this.jdnPALayer.Visible){
                this.lblPALayer.Text = "Layer";
            }else{
                this.lblPALayer.Text = "Bottom Layer";
            }
            updatePlot();
        }

        private void chbmesh_bnd_CheckedChanged(object sender, EventArgs e){
            updatePlot();
        }

        private void cbxEditMeshAddCoast_CheckedChanged(object sender, EventArgs e){
            updatePlot();
        }

        private void chbEditMeshAddAngles_CheckedChanged(object sender, EventArgs e){
            // Same exclusion as chbEditMeshAddBathy_CheckedChanged, seen from the Angles side.
            if(this.chbEditMeshAddBathy.Checked && this.chbEditMeshAddAngles.Checked){
                this.chbEditMeshAddBathy.Checked = false;
            }
            updatePlot();
        }

        /// <summary>
        /// Runs the chosen tool on the open mesh, with flags parsed from the space-separated
        /// argument box. After a run without errors the redraw happens and the arguments are saved
        /// per tool index; any exception goes to the log instead.
        /// </summary>
        private void EditMeshToolsGo_Click(object sender, EventArgs e){
            try{
                String[] args = this.txtEditMeshArgs.Text.Split(new char[]{' '});
                String tmpStr = "";

                if(this.cmbEditMeshTools.SelectedIndex == 0){ //Center nodes in triangles
                    Int32 nIter = 1;
                    if(JTools.parseArgs(args,"-i",ref tmpStr)){
                        nIter =  Int32.Parse(tmpStr);
                    }
                    this.rf.mInfo.mesh2d.optimCenterNodes(nIter,true);
                }else if(this.cmbEditMeshTools.SelectedIndex == 1){ //Remove nodes in triangles with 4 elems
                    this.txtBot.Text += this.rf.mInfo.mesh2d.optimRemNodesWith4TriElems().ToString() + " nodes removed.\r\n";
                }else if(this.cmbEditMeshTools.SelectedIndex == 2){ //Renummber nodes;
                    this.txtBot.Text += this.editm.renumberNodes() + "\r\n";
                }else if(this.cmbEditMeshTools.SelectedIndex == 3){ //Draw nodes towards closest pt
                    double factor = 0.5;
                    if(JTools.parseArgs(args,"-f",ref tmpStr)){
                        factor =  double.Parse(tmpStr);
                    }

                    // -1 is the value passed when no -r flag is given.
                    double maxDist = -1;
                    if(JTools.parseArgs(args,"-r",ref tmpStr)){
                        maxDist =  double.Parse(tmpStr);
                    }

                    double gridSize = 0.5;
                    if(JTools.parseArgs(args,"-p",ref tmpStr)){
                        gridSize = double.Parse(tmpStr);
                    }

                    this.txtBot.Text += this.editm.DrawNodesTowardNode(factor,maxDist,gridSize) + "\r\n";
                }else if(this.cmbEditMeshTools.SelectedIndex == 4){ //empty mesh
                    this.editm.emptyMesh();
                }
                updatePlot();
                JIsoStor.setSetting("txtEditMeshArgs.Text"+this.cmbEditMeshTools.SelectedIndex.ToString(),this.txtEditMeshArgs.Text);

            }catch(Exception ex){
                txtBot.Text = ex.ToString();
            }
        }

        private void cmbEditMeshTools_SelectedIndexChanged(object sender, EventArgs e){
            // Loads the arguments last saved for this tool; when none are stored, tools 0 and 3
            // get defaults and the others an empty box.
            String tmp = JIsoStor.getSetting("txtEditMeshArgs.Text"+this.cmbEditMeshTools.SelectedIndex.ToString(),"");
            if(tmp != ""){
                this.txtEditMeshArgs.Text = tmp;
            }else if(this.cmbEditMeshTools.SelectedIndex == 0){//Center nodes in triangles
                this.txtEditMeshArgs.Text = "-i1";
            }else if(this.cmbEditMeshTools.SelectedIndex == 3){ //Draw nodes towards closest pt
                this.txtEditMeshArgs.Text = "-f0.5 -r0.1 -p2";
            }else{
                this.txtEditMeshArgs.Text = "";
            }
        }

        /// <summary>
        /// Writes the plotted values to the log as comma-separated text: one layer for area plots,
        /// one element's series for time series, and the bathy array. The other plot types only
        /// report that this is not implemented.
        /// </summary>
        private void btnDumpAsCSV_Click(object sender, EventArgs e){
            switch((plotTypeEnum)this.cmbPlotType.SelectedItem ){
            case plotTypeEnum.areaplot:
            case plotTypeEnum.areaplotIntp:
                txtBot.Text = String.Join(",",rf.readLayer(cmbItem.SelectedIndex,jdnPATimestep._Index, jdnTPLayer._base + jdnPALayer._Index));
                break;
            case plotTypeEnum.timeseriesplot:
                txtBot.Text = String.Join(",",rf.readTimeSeries(cmbItem.SelectedIndex,jdnTPElem._Index, jdnTPLayer._base+jdnTPLayer._Index));
                break;
            case plotTypeEnum.sectionplot:
                //section not yet supported
                txtBot.Text = "Not implemented.";
                break;
            case plotTypeEnum.meshplot:
                txtBot.Text = "Not implemented.";
                break;
            case plotTypeEnum.meshedit:
                txtBot.Text = "Not implemented.";
                break;
            case plotTypeEnum.bathy:
                txtBot.Text = String.Join(",",this.elemBathy);
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// Raises every element's bathy below the entered value up to it, after confirmation.
        /// Example: [1,5,3] with 4 gives [4,5,4].
        /// </summary>
        private void Btn_Bathy_SetMinVal_Click(object sender, EventArgs e){
            double minVal = -1;
            if(!double.TryParse(this.txtBathy_curVal.Text, out minVal)){
                MessageBox.Show("Invalid Bathy value.");
                return;
            }
            if(MessageBox.Show("Update minimum bathy value to " + minVal.ToString() + "?","Bathy batch update",MessageBoxButtons.OKCancel,MessageBoxIcon.Question) == DialogResult.OK){
                for(int i = 0; i < elemBathy.Length; i++){
                    if(elemBathy[i] < minVal){
                        elemBathy[i]  = minVal;
                    }
                }
                updatePlot();
            }
        }
    }
}
