namespace Kepler
{
    /// <summary>
    /// One image segment in a segment list: the image it belongs to, the segment's index in that
    /// image (-1 when the image has no segments) and the name shown.
    /// </summary>
    public class ImageSegmentObject
    {
        public int iImageIndex;
        public int iSegmentIndex;
        public string stName;

        public override string ToString()
        {
            return stName;
        }
    }
}
