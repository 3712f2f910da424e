using System;

namespace Kepler
{
    /// <summary>
    /// C# representation of ExpressServerNode object for passing multiple ExpressServerNodes to
    /// C++ drillDownForFolderExs() functions. Necessary as P/Invoke won't marshal struct arrays correctly.
    /// </summary>
    public class ExpressServerNodeObject : IDisposable
    {
        public ExpressServerItemENUM eiItemType;
	    public String 	stName;                 // leaf string
        public String 	stParentFolder;         // parent/leaf string
	    public String 	SpatialReferenceSystem;	// spatial reference system
	    public Boolean 	bSpatialIndex;	        // wrap collections under a single spatial index
	    public Int32 	iCatalogUploadLimit;	// limit how many images will be uploaded at one time

        /// <summary>
        /// Strings start empty rather than null and the item type as None, so a fresh node can be
        /// read or formatted before any field is set.
        /// </summary>
        public ExpressServerNodeObject()
        {
            this.eiItemType = ExpressServerItemENUM.None;
            String empty = "";
            this.stName = empty;
            this.stParentFolder = empty;
            this.SpatialReferenceSystem = empty;
            this.bSpatialIndex = false;
            this.iCatalogUploadLimit = 0;
        }

        public override String ToString()
        {
            return String.Format("ExpressServerNodeObject: {0}", stName);
        }

        /// <summary>
        /// Holds no unmanaged resources; the virtual overload lets a subclass release its own when
        /// Dispose is called.
        /// </summary>
        protected virtual void Dispose(Boolean bDisposing)
        {
            if (!bDisposing) { }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
}
