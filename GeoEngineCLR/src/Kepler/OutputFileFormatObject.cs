namespace Kepler
{
    /// <summary>
    /// One entry of an output-format combo box: the text shown and the native format it stands for.
    /// </summary>
    public class OutputFileFormatObject
    {
        public string stFormat;

        public TelveLix.EncodeProps.OutputFormatENUM eiFormat;

        public override string ToString()
        {
            return stFormat;
        }
    }
}
