/*
 * Forwards a job's pause and cancel flags to another process by writing a typed message to the
 * pipe handle given at construction, with true sent as 1 and false as 0.
 */
using TelveLix.JobStatusMessages;

namespace GeoEngineCLR
{
    /// <summary>
    /// Sends pause and cancel state changes of a job over the write pipe.
    /// </summary>
    internal class OutOfProcessJobStateHelper
    {
        public unsafe OutOfProcessJobStateHelper(void* writePipe)
        {
            this.writePipe = writePipe;
        }

        #region JobStateHelper Members

        public unsafe void OnPauseChanged(bool value)
        {
            NativeMethods.WritePipe(writePipe, NativeMethods.WrapMessage(MessageType.PauseState, value ? 1u : 0u));
        }

        public unsafe void OnCancelChanged(bool value)
        {
            NativeMethods.WritePipe(writePipe, NativeMethods.WrapMessage(MessageType.CancelState, value ? 1u : 0u));
        }

        /// <summary>
        /// Raw handle supplied by the caller; this class never opens or closes it.
        /// </summary>
        private unsafe void* writePipe;

        #endregion
    }
}
