namespace GeoEngineCLR
{
    /// <summary>
    /// The program's settings of one job, as the job list and the job views see them.
    /// </summary>
    public interface IGxEncodeSettings
    {
        MEncodeJob EncodeJob { get; }

        int iJobID { get; }

        string stDisplayName { get; }

        bool UseCustomGradientRange { get; }

        float CustomGradientMin { get; set; }

        float CustomGradientMax { get; set; }

        bool IsMultiCropOutput { get; }

        void ResetImageQuery();

        ulong GetEncodeMemoryUsage(MEncodeJob job);

        ulong GetOutputFilesize(MEncodeJob job);

        IGxEncodeSettings Copy(MEncodeJob usethismjob);
    }
}
