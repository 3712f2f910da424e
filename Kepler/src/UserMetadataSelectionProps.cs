using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Kepler
{
    #region Shared UserMetadata OPTS for exe
    /// <summary>
    /// Tracks, for each shared metadata field, whether the selected jobs agree on it and whether it
    /// was edited. The fields are user metadata, origin, resolution, rotation, WKT and dynamic
    /// range min and max. A new field must be added to ResetDirty, IsDirty, SetMultiState and
    /// GetMultiState, or it will be missed.
    /// </summary>
    public class UserMetadataSelectionProps
    {
        /// <summary>
        /// This function sets all states to MS_DIRTY and all dirty flags to false
        /// </summary>
        public UserMetadataSelectionProps() 
        { 
            SetMultiState(MultiStateENUM.MS_DIRTY); 
            ResetDirty(); 
        }
        /// <summary>
        /// This function calls setMultiState(MultiStateENUM.MS_DIRTY);
        /// calls ReseDirty()
        /// </summary>
        public void Reset() { SetMultiState(MultiStateENUM.MS_DIRTY); ResetDirty(); }
        
        /// <summary>
        /// This function sets all properties to false
        /// </summary>
        public void ResetDirty()
        {
            bUserMetadataDirty = false;
            bXYOriginDirty = false;
            bXResDirty = false;
            bYResDirty = false;
            bXRotDirty = false;
            bYRotDirty = false;
            bWKTDirty = false;
            bDRMinDirty = false;
            bDRMaxDirty = false;
        }

        /// <summary>
        /// This function checks if any of the props are true
        /// </summary>
        /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)] public bool IsDirty() 
        { return bUserMetadataDirty || bXYOriginDirty || bXResDirty || bYResDirty 
                || bXRotDirty || bYRotDirty || bWKTDirty || bDRMinDirty || bDRMaxDirty; }
        
        /// <summary>
        /// This function sets all variables to eiValue
        /// </summary>
        /// <param name="eiValue">MultiStateENUM</param>
        public void SetMultiState(MultiStateENUM eiValue)
        {
            eiMSUserMetadata	= eiValue;
            eiMSXYOrigin		= eiValue;
            eiMSXRes			= eiValue;
            eiMSYRes			= eiValue;
            eiMSXRot			= eiValue;
            eiMSYRot			= eiValue;
            eiMSWKT				= eiValue;
            eiMSDRMin           = eiValue;
            eiMSDRMax           = eiValue;
        }
        /// <summary>
        /// This function runs through the variables to see if they all equal the same value,
        /// then returns that value, or MULTI_VARY if they differ
        /// </summary>
        /// <returns>MultiStateENUM</returns>
        public MultiStateENUM GetMultiState()
        {
            // Example: if all nine states are MS_DIRTY, the result is MS_DIRTY. If any one differs,
            // the result is MULTI_VARY.
            MultiStateENUM eiTemp = eiMSUserMetadata;
            if (eiTemp == eiMSXYOrigin &&
                eiTemp == eiMSXRes &&
                eiTemp == eiMSYRes &&
                eiTemp == eiMSXRot &&
                eiTemp == eiMSYRot &&
                eiTemp == eiMSWKT &&
                eiTemp == eiMSDRMin && 
                eiTemp == eiMSDRMax) 
            {
                return eiTemp;
            }
            return MultiStateENUM.MULTI_VARY;
        }

        public MultiStateENUM eiMSUserMetadata;
        public MultiStateENUM eiMSXYOrigin;
        public MultiStateENUM eiMSXRes;
        public MultiStateENUM eiMSYRes;
        public MultiStateENUM eiMSXRot;
        public MultiStateENUM eiMSYRot;
        public MultiStateENUM eiMSWKT;
        public MultiStateENUM eiMSDRMin;
        public MultiStateENUM eiMSDRMax;
        /// <summary>
        /// Dirty flags mark fields the user changed, so only those are written back to the jobs.
        /// </summary>
        public bool bUserMetadataDirty;
        public bool bXYOriginDirty;
        public bool bXResDirty;
        public bool bYResDirty;
        public bool bXRotDirty;
        public bool bYRotDirty;
        public bool bWKTDirty;
        public bool bDRMinDirty;
        public bool bDRMaxDirty;
    };
    #endregion
}
