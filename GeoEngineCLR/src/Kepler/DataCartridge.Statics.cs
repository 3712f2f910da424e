namespace Kepler
{
    public partial class DataCartridge
    {
        /// <summary>
        /// Installs a data cartridge on this machine; err gets the reason when it fails.
        /// </summary>
        public static StatusENUM InstallLocalDataCartridge(string cartridge, ref string errString)
        {
            string error = LicenseServer.InstallCartridge(cartridge);
            if (error == null)
                return StatusENUM.GX_OK;
            errString = error;
            return StatusENUM.GX_ERROR;
        }

        /// <summary>
        /// The id a data cartridge for this machine is made for.
        /// </summary>
        public static string GetSystemID()
        {
            return LicenseServer.GetSystemID();
        }

        /// <summary>
        /// The units left on and given to the data cartridge of this machine.
        /// </summary>
        public static StatusENUM QueryLocalECM(ref long bytesRemaining, ref long totalBytes, ref string errString)
        {
            return Query(null, ref bytesRemaining, ref totalBytes, ref errString);
        }

        /// <summary>
        /// The units left on and given to the data cartridge of a licence server.
        /// </summary>
        public static StatusENUM QueryNetworkECM(string server, ref long bytesRemaining, ref long totalBytes, ref string errString)
        {
            return Query(server ?? string.Empty, ref bytesRemaining, ref totalBytes, ref errString);
        }

        private static StatusENUM Query(string server, ref long bytesRemaining, ref long totalBytes, ref string errString)
        {
            string error = LicenseServer.QueryCartridge(server, out bytesRemaining, out totalBytes);
            if (error == null)
                return StatusENUM.GX_OK;
            errString = error;
            return StatusENUM.GX_ERROR;
        }
    }
}
