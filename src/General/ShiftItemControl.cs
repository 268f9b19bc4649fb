/*
 * Edits the settings of one shift type in a single row: a caption label, two prices, a long-shift
 * check box and a panel with one check box per day of the week plus an all-days box. Callers fill
 * it through the properties and SetWeekday, and read it back through the getters or GetShiftInfo.
 * Two handlers link the inputs: ticking the all-days box ticks and locks the seven day boxes, and
 * edits to the first price are copied into the second. While _Loading is true, both handlers skip
 * that copying, but the lock state is still refreshed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using memdb;
using GemBox.Spreadsheet;

namespace taxi.General
{
    public partial class ShiftItemControl : UserControl
    {
        /// <summary>
        /// Checked by both event handlers; while true, they skip the automatic copying between
        /// controls.
        /// </summary>
        bool _Loading = false;
        ShiftType _ShiftType = ShiftType.Morning;
        bool _ReadOnly = false;

        public ShiftItemControl()
        {
            InitializeComponent();
        }

        public ShiftType Type
        {
            get { return _ShiftType; }
            set 
            {
                // Setting the type also replaces the caption text, so a caption set earlier
                // through ShiftTypeCaption is overwritten.
                _ShiftType = value;
                ShiftTypeCaption = Common.GetShiftCaption(value);
            }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set
            {
                _ReadOnly = value;
                // Only the long-shift box is locked; the prices and weekday boxes stay editable.
                aIsLong.Enabled = !ReadOnly;
            }
        }

        public bool WeekdayVisible
        {
            get { return aWeekdayPanel.Visible; }
            set { aWeekdayPanel.Visible = value; }
        }

        public string ShiftTypeCaption
        {
            get
            {
                return aShiftType.Text;
            }
            set
            {
                aShiftType.Text = value;
            }
        }

        public decimal Price1
        {
            get { return aPrice1.GetValue(); }
            // The decimal is turned into a string and shown in Common.PriceFormat, so the text the
            // user sees may differ from value.ToString().
            set { aPrice1.SetValue(value.ToString(), Common.PriceFormat); }
        }

        public decimal Price2
        {
            get { return aPrice2.GetValue(); }
            set { aPrice2.SetValue(value.ToString(), Common.PriceFormat); }
        }

        public bool IsLong
        {
            get { return aIsLong.Checked; }
            set { aIsLong.Checked = value; }
        }

        public bool WeekdayAll
        {
            get { return aWeekdayAll.Checked; }
            set { aWeekdayAll.Checked = value; }
        }

        public bool GetWeekday(DayOfWeek pDay)
        {
            // The box suffixes follow the numeric values of DayOfWeek, from Sunday = 0 to Saturday
            // = 6. A value outside that range reads as false.
            if (pDay == DayOfWeek.Sunday) return aWeekday0.Checked;
            else if (pDay == DayOfWeek.Monday) return aWeekday1.Checked;
            else if (pDay == DayOfWeek.Tuesday) return aWeekday2.Checked;
            else if (pDay == DayOfWeek.Wednesday) return aWeekday3.Checked;
            else if (pDay == DayOfWeek.Thursday) return aWeekday4.Checked;
            else if (pDay == DayOfWeek.Friday) return aWeekday5.Checked;
            else if (pDay == DayOfWeek.Saturday) return aWeekday6.Checked;
            else return false;
        }

        public void SetWeekday(DayOfWeek pDay, bool pChecked)
        {
            // A value outside Sunday..Saturday matches no branch and changes nothing.
            if (pDay == DayOfWeek.Sunday) aWeekday0.Checked = pChecked;
            else if (pDay == DayOfWeek.Monday) aWeekday1.Checked = pChecked;
            else if (pDay == DayOfWeek.Tuesday) aWeekday2.Checked = pChecked;
            else if (pDay == DayOfWeek.Wednesday) aWeekday3.Checked = pChecked;
            else if (pDay == DayOfWeek.Thursday) aWeekday4.Checked = pChecked;
            else if (pDay == DayOfWeek.Friday) aWeekday5.Checked = pChecked;
            else if (pDay == DayOfWeek.Saturday) aWeekday6.Checked = pChecked;
        }

        public ShiftInfo GetShiftInfo()
        {
            ShiftInfo _ShiftInfo = new ShiftInfo();

            // The enum's underlying number becomes the ID. For example, a Type whose value is 2
            // gives ShiftAutoID 2.
            _ShiftInfo.ShiftAutoID = Convert.ToInt64(Type);
            _ShiftInfo.Price1 = aPrice1.GetValue();
            _ShiftInfo.Price2 = aPrice2.GetValue();
            _ShiftInfo.Week0 = aWeekday0.Checked;
            _ShiftInfo.Week1 = aWeekday1.Checked;
            _ShiftInfo.Week2 = aWeekday2.Checked;
            _ShiftInfo.Week3 = aWeekday3.Checked;
            _ShiftInfo.Week4 = aWeekday4.Checked;
            _ShiftInfo.Week5 = aWeekday5.Checked;
            _ShiftInfo.Week6 = aWeekday6.Checked;
            // The all-days flag is stored beside the seven day flags rather than in their place.
            _ShiftInfo.WeekAll = aWeekdayAll.Checked;

            return _ShiftInfo;
        }

        public void ClearWeekday()
        {
            // Unticking the all-days box first raises its CheckedChanged event if it was ticked,
            // and that event re-enables the day boxes before they are cleared.
            WeekdayAll = false;
            aWeekday0.Checked = false;
            aWeekday1.Checked = false;
            aWeekday2.Checked = false;
            aWeekday3.Checked = false;
            aWeekday4.Checked = false;
            aWeekday5.Checked = false;
            aWeekday6.Checked = false;
        }

        public void Clear()
        {
            Price1 = 0;
            Price2 = 0;
            IsLong = false;

            WeekdayAll = false;
            aWeekday0.Checked = false;
            aWeekday1.Checked = false;
            aWeekday2.Checked = false;
            aWeekday3.Checked = false;
            aWeekday4.Checked = false;
            aWeekday5.Checked = false;
            aWeekday6.Checked = false;
        }

        /// <summary>
        /// RefreshWeekday runs before the _Loading check, so the enabled state follows the all-days
        /// box even while loading. Unticking the box leaves each day's check as it was.
        /// </summary>
        private void aWeekdayAll_CheckedChanged(object sender, EventArgs e)
        {
            RefreshWeekday();
            if (_Loading) return;

            if (aWeekdayAll.Checked)
            {
                aWeekday0.Checked = true;
                aWeekday1.Checked = true;
                aWeekday2.Checked = true;
                aWeekday3.Checked = true;
                aWeekday4.Checked = true;
                aWeekday5.Checked = true;
                aWeekday6.Checked = true;
            }
        }

        /// <summary>
        /// While the all-days box is ticked, the seven day boxes are disabled so they cannot be
        /// unticked one at a time.
        /// </summary>
        public void RefreshWeekday()
        {
            aWeekday0.Enabled = !aWeekdayAll.Checked;
            aWeekday1.Enabled = !aWeekdayAll.Checked;
            aWeekday2.Enabled = !aWeekdayAll.Checked;
            aWeekday3.Enabled = !aWeekdayAll.Checked;
            aWeekday4.Enabled = !aWeekdayAll.Checked;
            aWeekday5.Enabled = !aWeekdayAll.Checked;
            aWeekday6.Enabled = !aWeekdayAll.Checked;
        }

        private void aPrice1_TextChanged(object sender, EventArgs e)
        {
            if (_Loading) return;
            // Every change to the first price overwrites the second. For example, typing 120 into
            // the first price sets the second to 120, even if it was edited by hand before.
            aPrice2.Text = aPrice1.Text;
        }
    } 
}
