// Part of the program's own control library (memdb.controls).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace memdb.controls
{
    public class editform : Form
    {
        const int _ButtonWidth = 110;
        const int _ButtonHeight = 32;
        FlowLayoutPanel _ButtonPanel;
        List<button> _ButtonList = new List<button>();
        Control _Content = null;
        Control _Search = null;
        bool _SearchPanelVisible = true;

        public editform()
        {
            _ButtonPanel = new FlowLayoutPanel();
            _ButtonPanel.Dock = DockStyle.Bottom;
            _ButtonPanel.Height = _ButtonHeight + 8;
            _ButtonPanel.Padding = new Padding(2);
            _ButtonPanel.WrapContents = false;
            Controls.Add(_ButtonPanel);
            KeyPreview = true;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Where the button panel sits: Bottom unless set (list screens set Top).
        /// </summary>
        public DockStyle ButtonPanelDockStyle
        {
            get { return _ButtonPanel.Dock; }
            set
            {
                _ButtonPanel.Dock = value;
                ArrangeControls();
            }
        }

        /// <summary>
        /// The search panel added by AddSearch is shown while this is true.
        /// </summary>
        public bool SearchPanelVisible
        {
            get { return _SearchPanelVisible; }
            set
            {
                _SearchPanelVisible = value;
                if (_Search != null)
                {
                    _Search.Visible = value;
                }
            }
        }

        /// <summary>
        /// Adds a button; RefreshButton lays it out. The caption shows the key, which presses
        /// the button while it is visible and enabled. pOnClick gets the button as sender;
        /// pButtonKey is kept as the button's Key and pImage as its Tag.
        /// </summary>
        public button AddButton(string pCaption, string pImage, Keys pKey, bool pVisible = true, EventHandler<ButtonClickArgs> pOnClick = null, object pButtonKey = null, bool pEnabled = true)
        {
            button _Button = new button();
            _Button.Caption = pCaption;
            _Button.ShortcutKey = pKey;
            _Button.Key = pButtonKey;
            _Button.Tag = pImage;
            _Button.Visible = pVisible;
            _Button.Enabled = pEnabled;
            _Button.UseVisualStyleBackColor = true;
            if (pOnClick != null)
            {
                _Button.Click += (sender, e) => pOnClick(_Button, new ButtonClickArgs());
            }
            _ButtonList.Add(_Button);
            return _Button;
        }

        /// <summary>
        /// Lays out the visible buttons in the order they were added.
        /// </summary>
        public void RefreshButton()
        {
            _ButtonPanel.SuspendLayout();
            _ButtonPanel.Controls.Clear();
            foreach (button _Button in _ButtonList)
            {
                // Out of the panel, Visible is the button's own setting.
                if (_Button.Visible)
                {
                    _Button.Size = new Size(_ButtonWidth * _Button.WidthCount, _ButtonHeight);
                    _ButtonPanel.Controls.Add(_Button);
                }
            }
            _ButtonPanel.ResumeLayout();
        }

        public void HideButtonPanel()
        {
            _ButtonPanel.Visible = false;
            Controls.Remove(_ButtonPanel);
        }

        /// <summary>
        /// Docks pContent to fill the form. With pAutoSize the form takes the content's size plus
        /// its padding and the button panel.
        /// </summary>
        public void AddContent(Control pContent, bool pAutoSize)
        {
            Size _Size = pContent.Size;
            _Content = pContent;
            pContent.Dock = DockStyle.Fill;
            Controls.Add(pContent);
            ArrangeControls();
            if (pAutoSize)
            {
                _Size.Width += Padding.Horizontal;
                _Size.Height += Padding.Vertical;
                if (_ButtonPanel.Parent == this)
                {
                    if (_ButtonPanel.Dock == DockStyle.Left || _ButtonPanel.Dock == DockStyle.Right)
                        _Size.Width += _ButtonPanel.Width;
                    else
                        _Size.Height += _ButtonPanel.Height;
                }
                ClientSize = _Size;
            }
        }

        /// <summary>
        /// Adds a search panel at the top, above the content and below a top button panel.
        /// </summary>
        public void AddSearch(Control pPanel)
        {
            _Search = pPanel;
            pPanel.Dock = DockStyle.Top;
            pPanel.Visible = _SearchPanelVisible;
            Controls.Add(pPanel);
            ArrangeControls();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            foreach (button _Button in _ButtonList)
            {
                if (_Button.ShortcutKey == keyData && _Button.Parent == _ButtonPanel && _Button.Visible && _Button.Enabled)
                {
                    _Button.PerformClick();
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        void ArrangeControls()
        {
            // Docking runs from the last child to the first: the button panel takes its edge first,
            // then the search panel, and the content fills what is left.
            if (_Search != null)
                _Search.SendToBack();
            _ButtonPanel.SendToBack();
            if (_Content != null)
                _Content.BringToFront();
        }
    }
}
