/*
 * Area-of-interest object for a rectangle: both constructors forward straight to
 * AreaOfInterestObject, and ToString gives a fixed display label.
 */
namespace Kepler
{
    public class AOIRectangleObject : AreaOfInterestObject
    {
        public unsafe AOIRectangleObject()
            : base()
        {
        }

        public unsafe AOIRectangleObject(TelveLix.AOIParams* a)
            : base(a)
        {
        }

        public override string ToString()
        {
            return "Rectangle of Interest";
        }
    }

}
