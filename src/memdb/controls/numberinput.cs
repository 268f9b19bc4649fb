// Part of the program's own control library (memdb.controls).
using System.Globalization;
using System.Windows.Forms;

namespace memdb.controls
{
    public class numberinput : TextBox
    {
        /// <summary>
        /// The amount shown; 0 when the text is not a number. Thousands separators are allowed.
        /// </summary>
        public decimal GetValue()
        {
            decimal _Value;
            if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out _Value))
            {
                return _Value;
            }
            return 0;
        }

        /// <summary>
        /// Shows pValue in pFormat (e.g. "#,##0.00"); a value that is not a number shows as 0.
        /// </summary>
        public void SetValue(string pValue, string pFormat)
        {
            decimal _Value;
            if (!decimal.TryParse(pValue, NumberStyles.Number, CultureInfo.CurrentCulture, out _Value))
            {
                _Value = 0;
            }
            Text = _Value.ToString(pFormat, CultureInfo.CurrentCulture);
        }
    }
}
