namespace Kepler
{
    /// <summary>
    /// One entry of a colour-space combo box: the text shown and the colour space it stands for.
    /// </summary>
    public class TargetColorSpaceObject
    {
        public string stColorSpace;
        public TargetColorSpaceENUM eiColorSpace;

        public override string ToString()
        {
            return stColorSpace;
        }
    }
}
