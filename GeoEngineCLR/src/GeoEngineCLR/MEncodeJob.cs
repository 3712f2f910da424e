using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// One encode job over a native TelveLix.EncodeJob: its input (DataSource), its output
    /// settings (DataSink), the output file and the program's settings object for it.
    /// </summary>
    [DefaultMember("Item")]
    public class MEncodeJob : IDisposable
    {
        /// <summary>
        /// What kind of job (or job list) this is.
        /// </summary>
        public enum Type
        {
            JobType_NONE = 0,
            RASTER,
            JobLidar,
            JOB_MOSAICLIST,
            JOB_UPDATELIST,
            JOB_OPTIMIZELIST,
            JOB_EDITLIST,
            JOB_DERIVEDLIST,
            ImageTileJob,
            JobType_CONFLICT
        }

        /// <summary>
        /// The scaling value kept when the others are brought in line with the image.
        /// </summary>
        public enum FixedScalingValue
        {
            Mag,
            Res,
            Pixel
        }

        private bool m_ownimp;
        private unsafe TelveLix.EncodeJob* m_imp;

        public unsafe MEncodeJob(TelveLix.EncodeJob* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.EncodeJob* getImp()
        {
            return m_imp;
        }

        /// <summary>
        /// An owned, empty job: no input, no output settings.
        /// </summary>
        public static unsafe MEncodeJob create()
        {
            TelveLix.EncodeJob* memory = (TelveLix.EncodeJob*)Module1.AllocateMemory(64UL);
            bool constructed = false;
            try
            {
                TelveLix.EncodeJob* imp = memory == null ? null : (TelveLix.EncodeJob*)Module1.ConstructNativeObject(memory, "EncodeJob");
                constructed = true;
                return new MEncodeJob(imp, true);
            }
            finally
            {
                if (!constructed)
                    Module1.delete((void*)memory, 64UL);
            }
        }

        /// <summary>
        /// An owned copy with its own copies of the input, the output settings and the program's
        /// settings object, which is linked to the copy.
        /// </summary>
        public unsafe MEncodeJob copy()
        {
            MEncodeJob job = new MEncodeJob(Module1.CopyEncodeJob(m_imp), true);
            if (EncodeSettings != null)
                EncodeSettings.Copy(job);
            return job;
        }

        public unsafe MDataSource DataSource
        {
            get { return Module1.GetNativeValue<MDataSource>(m_imp, "DataSource"); }
            set { Module1.SetNativeValue(m_imp, "DataSource", value); }
        }

        public unsafe MDataSink DataSink
        {
            get { return Module1.GetNativeValue<MDataSink>(m_imp, "DataSink"); }
            set { Module1.SetNativeValue(m_imp, "DataSink", value); }
        }

        public MRasterSource RasterSource
        {
            get { return DataSource as MRasterSource; }
        }

        public MLidarSource LidarSource
        {
            get { return DataSource as MLidarSource; }
        }

        /// <summary>
        /// The program's settings object for this job.
        /// </summary>
        public unsafe IGxEncodeSettings EncodeSettings
        {
            get { return Module1.GetNativeValue<IGxEncodeSettings>(m_imp, "EncodeSettings"); }
            set { Module1.SetNativeValue(m_imp, "EncodeSettings", value); }
        }

        public unsafe string OutputFileName
        {
            get { return Module1.GetNativeValue<string>(m_imp, "OutputFileName"); }
            set { Module1.SetNativeValue(m_imp, "OutputFileName", value); }
        }

        public unsafe string JobName
        {
            get { return Module1.GetNativeValue<string>(m_imp, "JobName"); }
            set { Module1.SetNativeValue(m_imp, "JobName", value); }
        }

        /// <summary>
        /// Where the encode keeps its temporary files.
        /// </summary>
        public unsafe string TemporaryDirectory
        {
            get { return Module1.GetNativeValue<string>(m_imp, "TemporaryDirectory"); }
            set { Module1.SetNativeValue(m_imp, "TemporaryDirectory", value); }
        }

        public bool IsLidarJob
        {
            get { return DataSource is MLidarSource || DataSink is MLidarSink; }
        }

        public bool IsRasterJob
        {
            get { return DataSource is MRasterSource; }
        }

        public bool IsMosaicJob
        {
            get { return DataSource is MMosaicRasterSource || DataSource is MMosaicLidarSource; }
        }

        /// <summary>
        /// Whether the job writes a MrSID composite mosaic.
        /// </summary>
        public bool IsMrSIDComposite
        {
            get
            {
                MEncodeProps props = DataSink as MEncodeProps;
                return props != null && props.EncodeOperation == EncodeOperationENUM.ENCODE_OP_COMPOSITE;
            }
        }

        public Type JobType
        {
            get
            {
                if (IsLidarJob)
                    return Type.JobLidar;
                MEncodeProps props = DataSink as MEncodeProps;
                if (props != null && (props.EncodeOperation == EncodeOperationENUM.Encode_UpdateBaseTile || props.EncodeOperation == EncodeOperationENUM.ENCODE_OPERATION_APPEND))
                    return Type.JOB_UPDATELIST;
                if (IsMosaicJob)
                    return Type.JOB_MOSAICLIST;
                return IsRasterJob ? Type.RASTER : Type.JobType_NONE;
            }
        }

        /// <summary>
        /// The kind of the input file, as shown in the log.
        /// </summary>
        public string FileTypeString()
        {
            MDataSource source = DataSource;
            return source == null ? string.Empty : source.Format.ToString();
        }

        public unsafe IntPtr getIntPtrEncodeProps()
        {
            MEncodeProps props = DataSink as MEncodeProps;
            return props == null ? IntPtr.Zero : props.getIntPtrImp();
        }

        /// <summary>
        /// Brings the output size, magnification and resolution in line with the input image,
        /// keeping the given one.
        /// </summary>
        public void SynchronizeScalingParams(FixedScalingValue fix)
        {
            MEncodeProps props = DataSink as MEncodeProps;
            MRasterSource source = RasterSource;
            MImageProps image = source == null ? null : source.InputImageProps;
            if (props == null || image == null || image.Width == 0 || image.Height == 0)
                return;
            MScalingParams scaling = props.ScalingParams;
            double xRes = 0, yRes = 0;
            image.GetResolution(ref xRes, ref yRes);
            xRes = Math.Abs(xRes);
            if (fix == FixedScalingValue.Res && scaling.Res > 0)
                scaling.Mag = xRes / scaling.Res;
            else if (fix == FixedScalingValue.Pixel && scaling.PixelWidth > 0)
                scaling.Mag = (double)scaling.PixelWidth / image.Width;
            if (scaling.Mag <= 0)
                scaling.Mag = 1.0;
            scaling.Res = xRes / scaling.Mag;
            if (fix != FixedScalingValue.Pixel || scaling.PixelWidth == 0)
                scaling.PixelWidth = (uint)Math.Max(1, Math.Round(image.Width * scaling.Mag));
            scaling.PixelHeight = (uint)Math.Max(1, Math.Round(image.Height * scaling.Mag));
        }

        /// <summary>
        /// Brings the tile size and the tile grid in line with each other for the output size.
        /// </summary>
        public void SynchronizeTilingParams()
        {
            MEncodeProps props = DataSink as MEncodeProps;
            if (props == null)
                return;
            MScalingParams scaling = props.ScalingParams;
            MTilingParams tiling = props.TilingParams;
            uint width = scaling.PixelWidth, height = scaling.PixelHeight;
            if (width == 0 || height == 0)
                return;
            double res = scaling.Res > 0 ? scaling.Res : 1.0;
            switch (tiling.Method)
            {
                case MTilingParams.MethodType.Grid:
                    if (tiling.NumCols > 0 && tiling.NumRows > 0)
                    {
                        tiling.PixelWidth = (width + tiling.NumCols - 1) / tiling.NumCols;
                        tiling.PixelHeight = (height + tiling.NumRows - 1) / tiling.NumRows;
                        tiling.GeoWidth = tiling.PixelWidth * res;
                        tiling.GeoHeight = tiling.PixelHeight * res;
                    }
                    break;
                case MTilingParams.MethodType.Pixel:
                    if (tiling.PixelWidth > 0 && tiling.PixelHeight > 0)
                    {
                        tiling.NumCols = (width + tiling.PixelWidth - 1) / tiling.PixelWidth;
                        tiling.NumRows = (height + tiling.PixelHeight - 1) / tiling.PixelHeight;
                        tiling.GeoWidth = tiling.PixelWidth * res;
                        tiling.GeoHeight = tiling.PixelHeight * res;
                    }
                    break;
                case MTilingParams.MethodType.Geo:
                    if (tiling.GeoWidth > 0 && tiling.GeoHeight > 0)
                    {
                        tiling.PixelWidth = (uint)Math.Max(1, Math.Round(tiling.GeoWidth / res));
                        tiling.PixelHeight = (uint)Math.Max(1, Math.Round(tiling.GeoHeight / res));
                        tiling.NumCols = (width + tiling.PixelWidth - 1) / tiling.PixelWidth;
                        tiling.NumRows = (height + tiling.PixelHeight - 1) / tiling.PixelHeight;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs the encode: writes the output file from the input, reporting progress and status
        /// in state and following its pause and cancel requests. The status ends as Completed,
        /// Failed (with the reason in Message) or Canceled.
        /// </summary>
        public unsafe void Encode(RunningJobState state)
        {
            RunningJobHandle handle;
            Module1.AllocateRunningJobHandle(&handle, state);
            try
            {
                Module1.RunEncodeJob(this, &handle);
            }
            finally
            {
                Module1.FreeRunningJobHandle(&handle);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.EncodeJobEquals(this, obj as MEncodeJob);
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (m_ownimp && m_imp != null)
                Module1.DeleteNativeObject(m_imp);
            m_imp = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
