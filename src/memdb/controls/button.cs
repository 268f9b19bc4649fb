// Part of the program's own control library (memdb.controls).
using System.Windows.Forms;

namespace memdb.controls
{
    public class button : Button
    {
        string _Caption = "";
        Keys _ShortcutKey = Keys.None;
        int _WidthCount = 1;

        /// <summary>
        /// The text shown, followed by the shortcut key when there is one, e.g. "編更 (F2)".
        /// </summary>
        public string Caption
        {
            get { return _Caption; }
            set
            {
                _Caption = value ?? "";
                RefreshText();
            }
        }

        public object Key { get; set; }

        public Keys ShortcutKey
        {
            get { return _ShortcutKey; }
            set
            {
                _ShortcutKey = value;
                RefreshText();
            }
        }

        /// <summary>
        /// Width in standard button widths, used when an editform lays out its buttons.
        /// </summary>
        public int WidthCount
        {
            get { return _WidthCount; }
            set { _WidthCount = value < 1 ? 1 : value; }
        }

        void RefreshText()
        {
            Text = _ShortcutKey == Keys.None ? _Caption : string.Format("{0} ({1})", _Caption, _ShortcutKey);
        }
    }
}
