/*
 * A user control with four buttons around a text box that moves an index held in 0.._Length−1.
 * Buttons and Enter go through userSet, which raises _indexChanged only when the clamped index
 * actually changes. Setting _Index, _Length, _base or _textType from code just redraws the text
 * and raises nothing.
 */
using System;
using System.Windows.Forms;

namespace JCtrl
{
    /// <summary>
    /// Steps through an index: first, previous, the index, next, last. The index runs from 0 to
    /// _Length - 1 and is shown as _base + _Index (_textType 1 adds the last index shown).
    /// </summary>
    public class JDataNavigator : UserControl
    {
        public delegate void indexChangeHndl(int index);
        /// <summary>
        /// Raised with the new index, only after a user action.
        /// </summary>
        public event indexChangeHndl _indexChanged;

        TextBox txt = new TextBox();
        int index, length, bas, textType;

        public JDataNavigator()
        {
            FlowLayoutPanel p = new FlowLayoutPanel() { Dock = DockStyle.Fill, WrapContents = false, Margin = new Padding(0) };
            p.Controls.Add(button("|<", () => 0));
            p.Controls.Add(button("<", () => index - 1));
            txt.Width = 60;
            txt.KeyDown += (s, e) =>
            {
                int v;
                // Only the text before a '/' is parsed, so a shown "5 / 9" still works. The base
                // is subtracted to get back to the index.
                if (e.KeyCode == Keys.Enter && int.TryParse(txt.Text.Split('/')[0].Trim(), out v))
                    userSet(v - bas);
            };
            p.Controls.Add(txt);
            p.Controls.Add(button(">", () => index + 1));
            p.Controls.Add(button(">|", () => length - 1));
            Controls.Add(p);
            show();
        }

        Button button(string text, Func<int> target)
        {
            Button b = new Button() { Text = text, Width = 24, Margin = new Padding(0) };
            b.Click += (s, e) => userSet(target());
            return b;
        }

        void userSet(int i)
        {
            // Kept so that a click with no effect, such as "<" at index 0, raises no event.
            int old = index;
            _Index = i;
            if (index != old && _indexChanged != null)
                _indexChanged(index);
        }

        void show()
        {
            txt.Text = (bas + index).ToString() + (textType == 1 ? " / " + (bas + length - 1).ToString() : "");
        }

        public int _Index
        {
            get { return index; }
            // With a length of 0 the clamp yields 0.
            set { index = Math.Max(0, Math.Min(value, length - 1)); show(); }
        }

        public int _Length
        {
            get { return length; }
            // The index is reassigned so that it is clamped again. Shrinking the length from 10 to
            // 4 with index 7 moves it to 3.
            set { length = value; _Index = index; }
        }

        public int _base
        {
            get { return bas; }
            set { bas = value; show(); }
        }

        public int _textType
        {
            get { return textType; }
            set { textType = value; show(); }
        }
    }
}
