/*
 * A combo box of names with a "..." button docked to its right, which opens the dialog that
 * _dialogType selects. Picking an item from the list, or confirming the dialog, puts the name into
 * the text and raises _selectedIndexChanged. Typing into the box raises nothing. Names chosen in
 * the dialog go to the top of the list through _addCurrentToList.
 */
using System;
using System.Windows.Forms;

namespace JCtrl
{
    /// <summary>
    /// A combo box of file, folder or free-text names with a button that opens the dialog
    /// named by _dialogType.
    /// </summary>
    public class JFileCmb : UserControl
    {
        /// <summary>
        /// noDialog is an alias for None and jOpenDialog an alias for OpenFile, so each pair
        /// compares equal.
        /// </summary>
        public enum JDialogType { None, Folder, OpenFile, saveFileDlg, noDialog = None, jOpenDialog = OpenFile }

        ComboBox cmb = new ComboBox();
        Button btn = new Button();
        JDialogType dialogType = JDialogType.OpenFile;

        public event EventHandler _selectedIndexChanged;
        public string _filter { get; set; } = "";
        public int _listLength { get; set; } = 25;

        public JFileCmb()
        {
            btn.Text = "...";
            btn.Width = 25;
            btn.Dock = DockStyle.Right;
            cmb.Dock = DockStyle.Fill;
            Controls.Add(cmb);
            Controls.Add(btn);
            Height = cmb.Height;
            btn.Click += (s, e) => showDialog();
            // SelectionChangeCommitted fires for a user choice. The chosen item is copied into the
            // text first so that _fileName gives it inside the event.
            cmb.SelectionChangeCommitted += (s, e) => { cmb.Text = (string)cmb.SelectedItem; raise(); };
        }

        public JDialogType _dialogType
        {
            get { return dialogType; }
            // None hides the button. Every other type shows it.
            set { dialogType = value; btn.Visible = value != JDialogType.None; }
        }

        public string _fileName
        {
            get { return cmb.Text; }
            set { cmb.Text = value ?? ""; }
        }

        public int _selectedIndex
        {
            get { return cmb.SelectedIndex; }
            // An index at or past the item count clears the selection (−1).
            set { cmb.SelectedIndex = value < cmb.Items.Count ? value : -1; }
        }

        /// <summary>
        /// Puts the current name at the top of the list, keeping at most _listLength names.
        /// </summary>
        public void _addCurrentToList()
        {
            string name = cmb.Text;
            // An empty name is not added. Removing it first keeps each name in the list once, and
            // the text is set back to name after the list edits.
            if (name == "") return;
            cmb.Items.Remove(name);
            cmb.Items.Insert(0, name);
            while (cmb.Items.Count > _listLength)
                cmb.Items.RemoveAt(cmb.Items.Count - 1);
            cmb.Text = name;
        }

        void raise()
        {
            if (_selectedIndexChanged != null)
                _selectedIndexChanged(this, EventArgs.Empty);
        }

        void showDialog()
        {
            string name = null;
            // Folder opens a FolderBrowserDialog and saveFileDlg a SaveFileDialog. Any other type
            // except None opens an OpenFileDialog, seeded with _filter and the current text.
            if (dialogType == JDialogType.Folder)
            {
                using (FolderBrowserDialog d = new FolderBrowserDialog())
                    if (d.ShowDialog() == DialogResult.OK) name = d.SelectedPath;
            }
            else if (dialogType != JDialogType.None)
            {
                using (FileDialog d = dialogType == JDialogType.saveFileDlg ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
                {
                    d.Filter = _filter;
                    d.FileName = cmb.Text;
                    if (d.ShowDialog() == DialogResult.OK) name = d.FileName;
                }
            }
            // Cancelling leaves the text and the list untouched and raises nothing.
            if (name == null) return;
            cmb.Text = name;
            _addCurrentToList();
            raise();
        }
    }
}
