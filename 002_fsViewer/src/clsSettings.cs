/*
 * Keeps the viewer's user settings and persists them as JIsoStor key/value pairs: the work-folder
 * choice, the recent-file count, and plot-provider options such as the coastline and bathymetry
 * files, palette, line width and point size. The constructor loads them through getSettings, which
 * builds a fresh EMVPlotProv and falls back to a built-in default for each missing key.
 * setSettings writes them back and needs pp to exist. getCurrentWorkFolder resolves the folder
 * used for working files and creates it on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JLib;
using JLib.JChart;

namespace fsViewer
{
    public class clsSettings
    {
        /// <summary>
        /// fixedFldr uses workFldr for every file, while fileSubfldr puts workSubfldr beside the
        /// opened file; the enum starts at 1, so its stored integer is 1 or 2.
        /// </summary>
        public enum workFldrTypeEnum { fixedFldr=1,fileSubfldr };

        public workFldrTypeEnum  workFldrType = workFldrTypeEnum.fixedFldr;
        public string workSubfldr;
        public string workFldr = JTools.padPath(System.IO.Path.GetTempPath()) + "EMVWork";
        public bool cleanOnExit;
        public int nRecentFiles = 25;
        public EMVPlotProv pp;

        public clsSettings()
        {
            getSettings();
        }

        /// <summary>
        /// Returns the work folder for currentFile and creates it if it is absent, so callers can
        /// write into it straight away; in fixedFldr mode currentFile is not used.
        /// </summary>
        public string getCurrentWorkFolder(string currentFile)
        {
            
            string res="";
            if (workFldrType == workFldrTypeEnum.fixedFldr)
            {
                res = JTools.padPath(workFldr);
            }
            else
            {
                // Joins the opened file's directory with workSubfldr, whose default is \EMVWork.
                res = JTools.padPath(JTools.padPath(System.IO.Path.GetDirectoryName(currentFile)) + workSubfldr);
            }
            if (!System.IO.Directory.Exists(res))
            {
                System.IO.Directory.CreateDirectory(res);
            }
            return res;
        }

        /// <summary>
        /// Wipes every stored key, so the following load falls back to all the built-in defaults.
        /// </summary>
        public void reset()
        {
            JIsoStor.delAllSettings();
            getSettings();
        }

        public void setSettings()
        {
            JIsoStor.setSetting("WorkFldrType", (int)workFldrType);
            JIsoStor.setSetting("workSubfldr", workSubfldr);
            JIsoStor.setSetting("workFldr", workFldr);
            JIsoStor.setSetting("PlotProv", this.pp.GetType().Name); 
            JIsoStor.setSetting("nRecentFiles", nRecentFiles);
            JIsoStor.setSetting("CoastlineFile", pp.JC.coastlineFile);
            JIsoStor.setSetting("BathyFile", pp.bathyFile);
            // Invariant culture keeps "." as the decimal mark, so a locale that uses decimal
            // commas cannot clash with the comma separator; csv2doubleArr reads the list back.
            JIsoStor.setSetting("BathyScale", string.Join(",", pp.bathyScale.Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))));
            JIsoStor.setSetting("DefaultPalette", pp.JC.getpaletteName());
            JIsoStor.setSetting("LineWidth", pp.JC.lineWidth[0]);
            JIsoStor.setSetting("PointSize", pp.JC.pointSize[0]);
        }

        public void getSettings()
        {
            try
            {
                 nRecentFiles = JIsoStor.getSetting("nRecentFiles", 25);
                 workFldrType = (workFldrTypeEnum)JIsoStor.getSetting("WorkFldrType", (int)workFldrTypeEnum.fixedFldr);
                 workSubfldr = JIsoStor.getSetting("workSubfldr", @"\EMVWork");
                 workFldr = JIsoStor.getSetting("workFldr", JTools.padPath(System.IO.Path.GetTempPath()) + "EMVWork");
                 workFldr = JTools.padPath(workFldr);
                 
                pp = new EMVPlotProv();
                pp.JC.coastlineFile = JIsoStor.getSetting("CoastlineFile", @"C:\data\DKKystlinje\lonlat\DK_kystlinje_geo.shp");
                pp.bathyFile = JIsoStor.getSetting("BathyFile", @"C:\data\bathy\bathydk_f.nc");
                pp.bathyScale = JTools.csv2doubleArr(JIsoStor.getSetting("BathyScale", @"-30,0")).ToList();
                pp.JC.setpaletteByName(JIsoStor.getSetting("DefaultPalette", "empal"));
                pp.JC.lineWidth[0] = JIsoStor.getSetting("LineWidth",1);
                pp.JC.pointSize[0] = JIsoStor.getSetting("PointSize", 4);

            }
            catch(Exception exc)
            {
                // Any failure while loading shows the error, clears storage and restores the
                // defaults, so the viewer can still start.
                MessageBox.Show(exc.ToString(), "Error - sorry!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                JIsoStor.delAllSettings();
                nRecentFiles = 25;
                workFldrType = workFldrTypeEnum.fixedFldr;
                workFldr = JTools.padPath(JTools.padPath(System.IO.Path.GetTempPath()) + "EMVWork");
                pp = new EMVPlotProv();
                pp.JC.coastlineFile = @"C:\data\DKKystlinje\lonlat\DK_kystlinje_geo.shp";
                pp.bathyFile = @"C:\data\bathy\bathydk_f.nc";
                pp.bathyScale =new List<double> { -30, 0 };
                pp.JC.setpaletteByName("empal");
            }
        }
    }
}
