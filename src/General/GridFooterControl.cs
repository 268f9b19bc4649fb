using System.Windows.Forms;

namespace taxi.General
{
    /// <summary>
    /// The grid footer that IReport.SetFooterGridLayout names; nothing here creates one.
    /// </summary>
    public class GridFooterControl : UserControl
    {
    }
}
