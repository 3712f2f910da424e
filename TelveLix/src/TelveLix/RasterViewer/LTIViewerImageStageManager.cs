using System;
using System.Runtime.ExceptionServices;

namespace TelveLix.RasterViewer
{
 /// <summary>
 /// Managed viewer image stage mangager counterpart to the native LTIViewerImageStageManager
 /// </summary>
public unsafe abstract partial class LTIViewerImageStageManager : IDisposable
    {

     /// <summary>
     /// This is a convenience constructor that can be called by derived classes
     /// </summary>
     protected LTIViewerImageStageManager(TelveLix.LTIViewerImageStageManager* imp, bool ownimp)
     {
         // Neither argument is checked, so imp may be null. Both are stored before any other
         // member can read them.
         m_ownimp = ownimp;
         m_imp = imp;
     }

     /// <summary>
     /// Returns the native implementation of this image stages manager
     /// </summary>
     public TelveLix.LTIViewerImageStageManager* getImp()
     {
         return m_imp;
     }

     /// <summary>
     /// This wraps the same native pointer as an IntPtr. A null pointer gives IntPtr.Zero.
     /// </summary>
     public IntPtr getIntPtrImp()
     {
         IntPtr ptr = new IntPtr(m_imp);
         return ptr;
     }

     /// <summary>
     /// Opens a tile
     /// </summary>
     public abstract uint openTile (uint tileId, ref Pipeline pipeline);

     /// <summary>
     /// Closes a tile
     /// </summary>
     public abstract uint closeTile(uint tileId, Pipeline pipeline);

     /// <summary>
     /// Returns the number of tiles handled by this image stage manager
     /// </summary>
     public abstract uint getNumTiles();

     /// <summary>
     /// Returns the tile Ids of the tiles handled by this image stage manager
     /// </summary>
     public abstract uint [] getTileIds();

     /// <summary>
     /// Returns true if the tile is enabled.
     /// </summary>
     public abstract bool isTileEnabled(uint tileId);

     /// <summary>
     /// Returns true if the tile can be resampled.
     /// </summary>
     public abstract bool isTileResamplable(uint tileId);

     /// <summary>
     /// Returns the z order of the specified tile.
     /// </summary>
     public abstract uint getTileZOrder(uint tileId);

     /// <summary>
     /// Builds the pipepline...
     /// </summary>
     public abstract uint buildPipeline(uint tileId, Pipeline pipeline);

     /// <summary>
     /// Returns the index for the pixel lookup table.
     /// </summary>
     public abstract int getPixelLookupTableIndex(uint tileId);

     ~LTIViewerImageStageManager()
     {
         Dispose(false);
     }

     /// <summary>
     /// disposing is true when called from Dispose() and false from the finalizer.
     /// </summary>
     [HandleProcessCorruptedStateExceptions]
     protected virtual void Dispose(bool disposing)
     {
         if (disposing)
         {
             OnDispose();
         }
         else
         {
             OnFinalize();
         }
     }

     public void Dispose()
     {
         Dispose(true);
         GC.SuppressFinalize(this);
     }

     private bool m_ownimp;
     unsafe private TelveLix.LTIViewerImageStageManager* m_imp;

  }

}
