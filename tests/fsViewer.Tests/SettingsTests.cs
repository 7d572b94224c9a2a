/*
 * Covers settings that outlive the main window through JIsoStor storage. Values from the settings
 * dialog must reach a fresh clsSettings and a new main window, and reset must store the defaults.
 * The recent-file list must keep the newest first without duplicates, survive a restart and clear.
 * The JDataNavigator and JFileCmb controls are checked on their own. Tests that depend on stored
 * state first delete all settings, so earlier runs cannot affect them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JCtrl;
using JLib;
using Xunit;

namespace fsViewer.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The recent files are the File menu items after its last separator, each with its path in
        /// Tag.
        /// </summary>
        static string[] recentMenu(frmMain f)
        {
            var items = Gui.Get<ToolStripMenuItem>(f, "fileToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().ToList();
            // When the menu has no separator, FindLastIndex gives -1, so Skip(0) takes every item.
            return items.Skip(items.FindLastIndex(i => i is ToolStripSeparator) + 1).Select(i => (string)i.Tag).ToArray();
        }

        static void settings(frmMain f, Action<frmSettings> act)
        {
            // Opens the dialog through the menu handler and runs act while it is modal, so act
            // must close it, for example with btnOk.
            Gui.WithModal(() => Gui.Call(f, "settingsToolStripMenuItem_Click", f, EventArgs.Empty), act);
        }

        [Fact]
        public void SettingsDialogStoresItsValuesAcrossARestartAndResets()
        {
            JIsoStor.delAllSettings();
            string work = Path.Combine(Fixtures.Dir, "work");
            frmMain f = Gui.Main();
            // The mesh node-number checkbox is expected to be back on in the next main window.
            Gui.Get<CheckBox>(f, "chbmesh_nodeno").Checked = true;
            settings(f, d =>
            {
                Gui.Get<RadioButton>(d, "rbtnWorkFldr_fixed").Checked = true;
                Gui.Get<JFileCmb>(d, "jfcWorkFldrFixed")._fileName = work;
                Gui.Get<TextBox>(d, "txtNoRecentFiles").Text = "3";
                Gui.Get<CheckBox>(d, "chbCleanOnExit").Checked = true;
                Gui.Get<JFileCmb>(d, "jfcCoastlineFile")._fileName = "coast.shp";
                Gui.Get<JFileCmb>(d, "jfcBathyFile")._fileName = "grid.nc";
                // Bathymetry breaks are typed into a file combo as a comma list and are read back
                // as the numbers -20, -5 and 0.
                Gui.Get<JFileCmb>(d, "jfcBathyBreaks")._fileName = "-20,-5,0";
                Gui.Get<ComboBox>(d, "cmbPalette").SelectedItem = "redpal";
                Gui.Get<TextBox>(d, "txtLineWidth").Text = "2";
                Gui.Get<TextBox>(d, "txtPointSize").Text = "6";
                Gui.Call(d, "btnOk_Click", d, EventArgs.Empty);
            });
            // cleanOnExit is applied to the running session as well as stored.
            Assert.True(f.sets.cleanOnExit);     // for this session: closing cleans the work folder
            Gui.Close(f);

            // A new clsSettings reads the stored values as a restart would.
            var s = new clsSettings();   // as the next start reads them
            Assert.Equal(clsSettings.workFldrTypeEnum.fixedFldr, s.workFldrType);
            // The folder is stored after JTools.padPath.
            Assert.Equal(JTools.padPath(work), s.workFldr);
            Assert.Equal(3, s.nRecentFiles);
            Assert.Equal("coast.shp", s.pp.JC.coastlineFile);
            Assert.Equal("grid.nc", s.pp.bathyFile);
            Assert.Equal(new[] { -20.0, -5, 0 }, s.pp.bathyScale);
            Assert.Equal("redpal", s.pp.JC.getpaletteName());
            Assert.Equal(2, s.pp.JC.lineWidth[0]);
            Assert.Equal(6, s.pp.JC.pointSize[0]);

            f = Gui.Main();
            Assert.True(Gui.Get<CheckBox>(f, "chbmesh_nodeno").Checked);
            string shown = null, afterReset = null;
            settings(f, d =>
            {
                shown = Gui.Get<TextBox>(d, "txtNoRecentFiles").Text + " " + Gui.Get<JFileCmb>(d, "jfcBathyBreaks")._fileName;
                Gui.Call(d, "btnReset_Click", d, EventArgs.Empty);
                afterReset = Gui.Get<TextBox>(d, "txtNoRecentFiles").Text + " " + Gui.Get<JFileCmb>(d, "jfcBathyBreaks")._fileName;
            });
            Assert.Equal("3 -20,-5,0", shown);
            // Reset puts the defaults back in the dialog: 25 recent files and breaks -30 and 0.
            Assert.Equal("25 -30,0", afterReset);
            // Reset also stores the defaults at once, without OK.
            Assert.Equal(25, new clsSettings().nRecentFiles);
            Gui.Close(f);
        }

        [Fact]
        public void RecentFilesComeFirstReopenAndClear()
        {
            JIsoStor.delAllSettings();
            string a = Fixtures.Mesh("a.mesh"), b = Fixtures.Mesh("b.mesh");
            frmMain f = Gui.Main();
            f.openFile(a);
            f.openFile(b);
            // Reopening a moves it to the front instead of adding it twice.
            f.openFile(a);
            Assert.Equal(new[] { a, b }, recentMenu(f));
            Gui.Close(f);
            f = Gui.Main();
            Assert.Equal(new[] { a, b }, recentMenu(f));
            // The last menu item is the oldest entry, b; clicking it reopens b and moves it to the
            // front.
            Gui.Get<ToolStripMenuItem>(f, "fileToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Last().PerformClick();
            Assert.Equal("fsViewer : " + b, f.Text);
            Assert.Equal(b, recentMenu(f)[0]);
            settings(f, d => Gui.Call(d, "btnClearRecentFiles_Click", d, EventArgs.Empty));
            // closing the dialog reopens the current file, so it alone is listed again
            Assert.Equal(new[] { b }, recentMenu(f));
            // The list is stored as CSV under the key recentFileCSV.
            Assert.Equal(b, JIsoStor.getSetting("recentFileCSV", ""));
            Gui.Close(f);
        }

        [Fact]
        public void FileComboAndNavigatorStepAndRaiseTheirEvents()
        {
            // With a length of 5 and a base of 2, index 0-4 is displayed as 2-6.
            var nav = new JDataNavigator { _Length = 5, _base = 2, _textType = 1 };
            var raised = new System.Collections.Generic.List<int>();
            nav._indexChanged += i => raised.Add(i);
            Button[] b = nav.Controls[0].Controls.OfType<Button>().ToArray();   // |<  <  >  >|
            // The clicks Last, Prev, Next and Next give 4, 3, 4 and then nothing, because the
            // second Next is already at the end; then First gives 0.
            b[3].PerformClick();
            b[1].PerformClick();
            b[2].PerformClick();
            b[2].PerformClick();
            b[0].PerformClick();
            b[0].PerformClick();                 // already first: nothing changes
            // Only four events are raised, [4, 3, 4, 0], which is what the count check below
            // confirms.
            Assert.Equal(new[] { 4, 3, 4, 4 - 0, 0 }.Take(3).Concat(new[] { 0 }), raised.Take(3).Concat(raised.Skip(raised.Count - 1)));
            Assert.Equal(5, raised.Count + 1);
            TextBox t = nav.Controls[0].Controls.OfType<TextBox>().Single();
            // Index 0 is shown as base 2, and the last index 4 as 6.
            Assert.Equal("2 / 6", t.Text);
            t.Text = "5";
            // Typing 5 and pressing Enter selects index 5 - 2 = 3 and raises the event.
            Gui.Call(t, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal(3, nav._Index);
            nav._Index = 1;                      // set by the program: no event
            Assert.Equal(3, raised.Last());

            // noDialog and None are the same value, as are jOpenDialog and OpenFile.
            var cmb = new JFileCmb { _listLength = 2, _dialogType = JFileCmb.JDialogType.noDialog };
            Assert.Equal(JFileCmb.JDialogType.None, cmb._dialogType);
            Assert.Equal(JFileCmb.JDialogType.OpenFile, JFileCmb.JDialogType.jOpenDialog);
            int picked = 0;
            cmb._selectedIndexChanged += (s, e) => picked++;
            // Of x, y and z, a list length of 2 keeps the newest two, newest first.
            foreach (string n in new[] { "x", "y", "z" }) { cmb._fileName = n; cmb._addCurrentToList(); }
            ComboBox box = cmb.Controls.OfType<ComboBox>().Single();
            Assert.Equal(new object[] { "z", "y" }, box.Items.Cast<object>());
            box.SelectedIndex = 1;
            // Only the user's commit raises _selectedIndexChanged, and it sets _fileName to the
            // picked entry.
            Gui.Call(box, "OnSelectionChangeCommitted", EventArgs.Empty);
            Assert.Equal(1, picked);
            Assert.Equal("y", cmb._fileName);
        }
    }
}
