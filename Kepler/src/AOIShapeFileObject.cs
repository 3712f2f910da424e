/*
 * Area-of-interest object whose only constructor forwards the native parameter pointer.
 */
namespace Kepler
{
    public class AOIShapeFileObject : AreaOfInterestObject
    {
        public unsafe AOIShapeFileObject(TelveLix.AOIParams* a)
            : base(a)
        {
        }

    }

}
