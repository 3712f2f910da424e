using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
    /// <summary>
    /// Asks for the format of a file whose name does not tell it; Cancel aborts.
    /// </summary>
    public delegate DialogResult GetFileTypeDelegate(string stFileName, bool bMultiple, ref MDataSource.FileFormat format);
}
