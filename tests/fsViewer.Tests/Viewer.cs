/*
 * Opens a file in a fresh frmMain and drives it through its non-public handlers by name via Gui,
 * answering dialogs with OK by default. Controls are looked up by name, the bottom text box
 * collects messages and errors, and Px turns graph coordinates into pixel points from the current
 * plot settings, for the mouse helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace fsViewer.Tests
{
    /// <summary>
    /// The main window with a file open, driven through its own handlers.
    /// </summary>
    class Viewer : IDisposable
    {
        public readonly frmMain F;

        public Viewer(string file)
        {
            F = Gui.Main();
            // Opening can pop up a dialog, so it is answered with OK.
            Gui.Answering(DialogResult.OK, () => F.openFile(file));
        }

        /// <summary>
        /// The window is closed before it is disposed.
        /// </summary>
        public void Dispose() { Gui.Close(F); F.Dispose(); }

        public T Ctl<T>(string name) { return Gui.Get<T>(F, name); }
        public string Bot { get { return Ctl<TextBox>("txtBot").Text; } }
        public Image Image { get { return Ctl<PictureBox>("pbxPlot").Image; } }
        public fsWrapper.fsResultFileWrapper Rf { get { return F.rf; } }

        public void Plot(plotTypeEnum t)
        {
            // Setting the selected plot type triggers the plot, which may ask questions, hence the
            // answer.
            Gui.Answering(DialogResult.OK, () => Ctl<ComboBox>("cmbPlotType").SelectedItem = t);
            NoError();
        }

        public void NoError()
        {
            // Errors show up as exception text in the bottom text box, and a failed plot leaves no
            // image.
            Assert.DoesNotContain("Exception", Bot);
            Assert.NotNull(Image);
        }

        public void Do(string handler, DialogResult answer = DialogResult.OK)
        {
            Gui.Answering(answer, () => Gui.Call(F, handler, F, EventArgs.Empty));
        }

        public void Key(Keys k) { Gui.Call(F, "frmMain_KeyDown", F, new KeyEventArgs(k)); }

        public Point Px(double x, double y) { return F.sets.pp.graphCoor2PixelCoor(x, y); }

        /// <summary>
        /// The handler is chosen by name, pbxPlot_Mouse plus what (Move, Down or Up), and always
        /// receives a single left-button click at the point.
        /// </summary>
        public void Mouse(string what, Point p)
        {
            Gui.Answering(DialogResult.OK, () => Gui.Call(F, "pbxPlot_Mouse" + what, F, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)));
        }

        /// <summary>
        /// Points the mouse at graph coordinates (after leaving whatever it was over) and clicks.
        /// </summary>
        public void Click(double x, double y)
        {
            Mouse("Move", new Point(1, 1));
            Mouse("Move", Px(x, y));
            Mouse("Down", Px(x, y));
            Mouse("Up", Px(x, y));
        }

        public void Drag(double x0, double y0, double x1, double y1)
        {
            // Like Click, except the button is held while the mouse moves from the first point to
            // the second.
            Mouse("Move", new Point(1, 1));
            Mouse("Move", Px(x0, y0));
            Mouse("Down", Px(x0, y0));
            Mouse("Move", Px(x1, y1));
            Mouse("Up", Px(x1, y1));
        }

        /// <summary>
        /// Reads a non-public List&lt;int&gt; field of the edit object by name, selNodes by
        /// default.
        /// </summary>
        public List<int> Selected(string list = "selNodes") { return Gui.Get<List<int>>(F.editm, list); }
    }
}
