// Stand-in for the maker's LiDAR SDK (TelveLix.LidarSDK, not available): the channel data types that
// Kepler's callers name. Not the SDK itself.
namespace TelveLix.LidarSDK
{
    public enum DataType
    {
        UINT8,
        SINT8,
        UINT16,
        SINT16,
        UINT32,
        SINT32,
        UINT64,
        SINT64,
        FLOAT32,
        FLOAT64,
        // The type of a merged channel whose jobs disagree (JobCollection.FieldMapping).
        TC_Indeterminate
    }
}
