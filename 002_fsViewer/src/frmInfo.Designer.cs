using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace fsViewer
{
    public class frmInfo : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.TextBox txtElem;
        private System.Windows.Forms.Label lblElem;
        private System.Windows.Forms.Button btnInfo;
        private System.Windows.Forms.Label lblFile;
        private JCtrl.JFileCmb jFileCmb1;
        private System.Windows.Forms.Panel pnlBot;
        private System.Windows.Forms.TextBox txtInfo;

        public string cf = "";
        public frmInfo()
        {
            InitializeComponent();
        }
       

        private void frmInfo_Load(object sender, EventArgs e)
        {
            jFileCmb1._fileName = (cf == "")?JLib.JIsoStor.getSetting("recentFileCSV", "").Split(',')[0]:cf;
            txtElem.Text = JLib.JIsoStor.getSetting("txtElem.Text", txtElem.Text);
            showInfo();
        }

        private void frmInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                JLib.JIsoStor.setSetting("txtElem.Text", txtElem.Text);
            }
            catch (SystemException) { }
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            showInfo();
        }
        private void showInfo()
        {
            if (!System.IO.File.Exists(jFileCmb1._fileName))
            {
                txtInfo.Text = "No such file: "+ jFileCmb1._fileName;
                return;
            } 
            jFileCmb1._addCurrentToList();
            fsWrapper.fsResultFileWrapper r = new fsWrapper.fsResultFileWrapper();
            r.filename = jFileCmb1._fileName;
            
            if (r.readHeader() == 0)
            {
                StringBuilder sb = new StringBuilder("");
                sb.Append(r.toString(10).Replace("\n", "\r\n"));
                sb.Append("\r\n");
                if (r.format == 1)
                {
                    string[] elems = txtElem.Text.Split(',');

                    foreach (string el in elems)
                    {
                        int eNumber = -1;
                        if (!int.TryParse(el, out eNumber)) eNumber = -1;
                        if (eNumber >= 0 && eNumber < r.mInfo.mesh2d.noe)
                        {
                            sb.Append("\r\nElement number " + eNumber.ToString() + ".\r\n");
                            sb.Append("Voronoi coors:\t(" + r.mInfo.mesh2d.eVoronoiX[eNumber].ToString() +
                                "," + r.mInfo.mesh2d.eVoronoiY[eNumber].ToString() + ")\r\n");
                            int[] ebli = r.mInfo.ebli;
                            int noLayers = r.mInfo.nol - ebli[eNumber];
                            sb.Append("Number layers:\t" + noLayers.ToString() + "\r\n");
                            int[] blidx = r.mInfo.botlayerIdx();
                            sb.Append("Cells from " + blidx[eNumber].ToString() + "(bottom) to " + 
                                (blidx[eNumber]+noLayers-1).ToString() + "(top)\r\n");


                        } else
                            sb.Append("Invalid elem number: '" + el + "'\r\n");
                    }

                }
                else
                        sb.Append("Elem info only available for .emb files.\r\n");
                
                txtInfo.Text = sb.ToString();
            }
            else
                txtInfo.Text = "Error reading file: " + jFileCmb1._fileName;
        }

        private void txtInfo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                txtInfo.SelectAll();
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblFile = new System.Windows.Forms.Label();
            this.jFileCmb1 = new JCtrl.JFileCmb();
            this.txtElem = new System.Windows.Forms.TextBox();
            this.lblElem = new System.Windows.Forms.Label();
            this.btnInfo = new System.Windows.Forms.Button();
            this.pnlBot = new System.Windows.Forms.Panel();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.pnlTop.SuspendLayout();
            this.pnlBot.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblFile);
            this.pnlTop.Controls.Add(this.jFileCmb1);
            this.pnlTop.Controls.Add(this.txtElem);
            this.pnlTop.Controls.Add(this.lblElem);
            this.pnlTop.Controls.Add(this.btnInfo);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(866, 120);
            this.pnlTop.TabIndex = 1;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(12, 12);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(23, 13);
            this.lblFile.TabIndex = 4;
            this.lblFile.Text = "File";
            // 
            // jFileCmb1
            // 
            this.jFileCmb1._dialogType = JCtrl.JFileCmb.JDialogType.jOpenDialog;
            this.jFileCmb1._fileName = "";
            this.jFileCmb1._filter = "";
            this.jFileCmb1._listLength = 25;
            this.jFileCmb1._selectedIndex = -1;
            this.jFileCmb1.Location = new System.Drawing.Point(74, 12);
            this.jFileCmb1.Name = "jFileCmb1";
            this.jFileCmb1.Size = new System.Drawing.Size(613, 21);
            this.jFileCmb1.TabIndex = 3;
            // 
            // txtElem
            // 
            this.txtElem.Location = new System.Drawing.Point(64, 41);
            this.txtElem.Name = "txtElem";
            this.txtElem.Size = new System.Drawing.Size(62, 20);
            this.txtElem.TabIndex = 2;
            this.txtElem.Text = "0";
            this.txtElem.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblElem
            // 
            this.lblElem.AutoSize = true;
            this.lblElem.Location = new System.Drawing.Point(10, 47);
            this.lblElem.Name = "lblElem";
            this.lblElem.Size = new System.Drawing.Size(48, 13);
            this.lblElem.TabIndex = 1;
            this.lblElem.Text = "Elem no.";
            // 
            // btnInfo
            // 
            this.btnInfo.Location = new System.Drawing.Point(182, 41);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(75, 23);
            this.btnInfo.TabIndex = 0;
            this.btnInfo.Text = "Info";
            this.btnInfo.UseVisualStyleBackColor = true;
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // pnlBot
            // 
            this.pnlBot.Controls.Add(this.txtInfo);
            this.pnlBot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBot.Location = new System.Drawing.Point(0, 120);
            this.pnlBot.Name = "pnlBot";
            this.pnlBot.Size = new System.Drawing.Size(866, 259);
            this.pnlBot.TabIndex = 2;
            // 
            // txtInfo
            // 
            this.txtInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtInfo.Location = new System.Drawing.Point(0, 0);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(866, 259);
            this.txtInfo.TabIndex = 1;
            this.txtInfo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInfo_KeyDown);
            // 
            // frmInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(866, 379);
            this.Controls.Add(this.pnlBot);
            this.Controls.Add(this.pnlTop);
            this.Name = "frmInfo";
            this.Text = "Info";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmInfo_FormClosed);
            this.Load += new System.EventHandler(this.frmInfo_Load);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlBot.ResumeLayout(false);
            this.pnlBot.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
