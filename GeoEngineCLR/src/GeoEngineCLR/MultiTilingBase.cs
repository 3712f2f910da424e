/*
 * Gathers the tiling parameters of several encode jobs so they can be shown and edited as one.
 * Setup walks the jobs once. It asks the subclass for each job's MTilingParams through GetParams,
 * lets AddSubParams record each field in its own MultiStateSet, and records the params object
 * itself in m_multiThis. A job with no params gets a missing entry instead, so every set holds one
 * entry per job in job order. The three SetTiling helpers push one value into every job's params,
 * rebuild the matching set, and raise ValidateEx and PropertyChanged events. MultiTilingParams
 * tracks seven fields: method, pixel and geo sizes, and column and row counts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.ComponentModel;

namespace GeoEngineCLR
{
    /// <summary>
    /// Subclasses provide GetParams and AddSubParams, and both have to handle jobs that have no
    /// params.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class MultiTilingBase : MNotifyPropertyChanged
    {
        /// <summary>
        /// Null until Setup runs; while it is null, the setters only clear their set. After Setup
        /// it holds the caller's sequence by reference, and each setter enumerates it again,
        /// calling GetParams once per job.
        /// </summary>
        protected IEnumerable<MEncodeJob> m_jobs;
        /// <summary>
        /// Receives one entry per job during Setup: the params object, or a missing marker when
        /// there is none.
        /// </summary>
        protected MultiStateSet<MTilingParams> m_multiThis;

        /// <summary>
        /// May return null; callers record a missing value for that job.
        /// </summary>
        protected abstract MTilingParams GetParams(MEncodeJob mjob);

        /// <summary>
        /// Called by Setup for each job, with null params too, before the job's entry goes into
        /// m_multiThis.
        /// </summary>
        protected abstract void AddSubParams(MEncodeJob job, MTilingParams @params);

        public MultiStateSet<MTilingParams> State
        {
            get { return m_multiThis; }
        }

        public MultiTilingBase()
        {
            this.m_jobs = null;
            this.m_multiThis = new MultiStateSet<MTilingParams>();
        }

        /// <summary>
        /// A null jobs argument makes the foreach throw. Nothing clears the sets first, so calling
        /// this again appends another round of entries.
        /// </summary>
        public void Setup(IEnumerable<MEncodeJob> jobs)
        {
            this.m_jobs = jobs;
            foreach (var job in jobs)
            {
                MTilingParams paramsz = this.GetParams(job);
                this.AddSubParams(job, paramsz);
                if (paramsz != null)
                {
                    this.m_multiThis.PushValue(paramsz);
                }
                else
                {
                    this.m_multiThis.PushMissingValue();
                }
            }
        }

        /// <summary>
        /// Writes value into every job's params and rebuilds multiset. Example: three jobs, the
        /// second without params, setting GeoWidth to 0.5. The first and third params get 0.5, and
        /// the set becomes 0.5, missing, 0.5.
        /// </summary>
        protected void SetTilingDouble(Action<MTilingParams, double> setter, MultiStateSet<double> multiset, string propName, double value)
        {
            // Both values are captured before the rebuild so they can be compared with the new
            // state afterwards.
            double firstValue = multiset.FirstValue;
            bool multi = multiset.MultiValues;
            // The flag is true while the set is cleared and refilled, and is reset before any
            // event is raised.
            multiset.m_disablePropertyNotification = true;
            // Clearing first means the set ends up holding only the values just written.
            multiset.Clear();
            var _jobs = this.m_jobs;
            if (_jobs != null)
            {
                foreach (var job in _jobs)
                {
                    MTilingParams @params = this.GetParams(job);
                    if (@params != null)
                    {
                        setter(@params, value);
                        multiset.PushValue(value);
                    }
                    else
                    {
                        multiset.PushMissingValue();
                    }
                }
            }
            multiset.m_disablePropertyNotification = false;
            // Compares value with the old first entry only. If the first job already had value, no
            // propName event is raised, even when later jobs changed.
            if (firstValue != value)
            {
                // Validation is raised before PropertyChanged, so validators see the new value
                // first.
                this.raise_ValidateEx(this, propName);
                this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            if (multi != multiset.MultiValues)
            {
                // With propName "GeoWidth" this raises "MultiGeoWidth".
                this.raise_PropertyChanged(this, new PropertyChangedEventArgs("Multi" + propName));
            }
            if ((firstValue != value) || (multi != multiset.MultiValues))
            {
                // IsDirty is set only when at least one event condition held.
                multiset.IsDirty = true;
            }
        }

        /// <summary>
        /// Same steps as SetTilingDouble for counts and sizes. Example: the old NumCols entries are
        /// 4 and 8, and value is 4. The first entry matches, so only the Multi check can raise an
        /// event.
        /// </summary>
        protected void SetTilingUInt(Action<MTilingParams, uint> setter, MultiStateSet<uint> multiset, string propName, uint value)
        {
            uint firstValue = multiset.FirstValue;
            bool multi = multiset.MultiValues;
            multiset.m_disablePropertyNotification = true;
            multiset.Clear();
            var _jobs = this.m_jobs;
            if (_jobs != null)
            {
                foreach (var job in _jobs)
                {
                    MTilingParams @params = this.GetParams(job);
                    if (@params != null)
                    {
                        setter(@params, value);
                        multiset.PushValue(value);
                    }
                    else
                    {
                        multiset.PushMissingValue();
                    }
                }
            }
            multiset.m_disablePropertyNotification = false;
            if (firstValue != value)
            {
                this.raise_ValidateEx(this, propName);
                this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            if (multi != multiset.MultiValues)
            {
                this.raise_PropertyChanged(this, new PropertyChangedEventArgs("Multi" + propName));
            }
            if ((firstValue != value) || (multi != multiset.MultiValues))
            {
                multiset.IsDirty = true;
            }
        }

        /// <summary>
        /// Same steps again for the tiling method. Every job with params receives the same
        /// MethodType, such as Grid.
        /// </summary>
        protected void SetTilingMethod(Action<MTilingParams, MTilingParams.MethodType> setter, MultiStateSet<MTilingParams.MethodType> multiset, string propName, MTilingParams.MethodType value)
        {
            MTilingParams.MethodType firstValue = multiset.FirstValue;
            bool multi = multiset.MultiValues;
            multiset.m_disablePropertyNotification = true;
            multiset.Clear();
            var _jobs = this.m_jobs;
            if (_jobs != null)
            {
                foreach (var job in _jobs)
                {
                    MTilingParams @params = this.GetParams(job);
                    if (@params != null)
                    {
                        setter(@params, value);
                        multiset.PushValue(value);
                    }
                    else
                    {
                        multiset.PushMissingValue();
                    }
                }
            }
            multiset.m_disablePropertyNotification = false;
            if (firstValue != value)
            {
                this.raise_ValidateEx(this, propName);
                this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            if (multi != multiset.MultiValues)
            {
                this.raise_PropertyChanged(this, new PropertyChangedEventArgs("Multi" + propName));
            }
            if ((firstValue != value) || (multi != multiset.MultiValues))
            {
                multiset.IsDirty = true;
            }
        }
    }

    [DefaultMember("Item")]
    public partial class MultiTilingParams : MultiTilingBase
    {
        /// <summary>
        /// One set per field, each filled in job order by AddSubParams so that entries line up with
        /// m_multiThis.
        /// </summary>
        protected MultiStateSet<MTilingParams.MethodType> m_multiMethod = new MultiStateSet<MTilingParams.MethodType>();
        protected MultiStateSet<uint> m_multiPixelWidth = new MultiStateSet<uint>();
        protected MultiStateSet<uint> m_multiPixelHeight = new MultiStateSet<uint>();
        protected MultiStateSet<double> m_multiGeoWidth = new MultiStateSet<double>();
        protected MultiStateSet<double> m_multiGeoHeight = new MultiStateSet<double>();
        protected MultiStateSet<uint> m_multiNumCols = new MultiStateSet<uint>();
        protected MultiStateSet<uint> m_multiNumRows = new MultiStateSet<uint>();
        /// <summary>
        /// Returns the first job's method only; MultiMethod holds the method of every job.
        /// </summary>
        public MTilingParams.MethodType Method
        {
            get { return m_multiMethod.FirstValue; }
        }
        public MultiStateSet<MTilingParams.MethodType> MultiMethod
        {
            get { return m_multiMethod; }
        }
        public uint PixelWidth
        {
            get { return m_multiPixelWidth.FirstValue; }
        }
        public MultiStateSet<uint> MultiPixelWidth
        {
            get { return m_multiPixelWidth; }
        }
        public uint PixelHeight
        {
            get { return m_multiPixelHeight.FirstValue; }
        }
        public MultiStateSet<uint> MultiPixelHeight
        {
            get { return m_multiPixelHeight; }
        }
        public double GeoWidth
        {
            get { return m_multiGeoWidth.FirstValue; }
        }
        public MultiStateSet<double> MultiGeoWidth
        {
            get { return m_multiGeoWidth; }
        }
        public double GeoHeight
        {
            get { return m_multiGeoHeight.FirstValue; }
        }
        public MultiStateSet<double> MultiGeoHeight
        {
            get { return m_multiGeoHeight; }
        }
        public uint NumCols
        {
            get { return m_multiNumCols.FirstValue; }
        }
        public MultiStateSet<uint> MultiNumCols
        {
            get { return m_multiNumCols; }
        }
        public uint NumRows
        {
            get { return m_multiNumRows.FirstValue; }
        }
        public MultiStateSet<uint> MultiNumRows
        {
            get { return m_multiNumRows; }
        }


        public MultiTilingParams(IEnumerable<MEncodeJob> jobs)
        {
            // Runs after the field initializers, so the seven sets exist before AddSubParams
            // writes to them.
            Setup(jobs);
        }

        /// <summary>
        /// Each of the seven sets gains exactly one entry per call, either a value or a missing
        /// marker, keeping all sets the same length.
        /// </summary>
        protected override void AddSubParams(MEncodeJob job, MTilingParams @params)
        {
            if (@params != null)
            {
                this.m_multiMethod.PushValue(@params.Method);
            }
            else
            {
                this.m_multiMethod.PushMissingValue();
            }
            if (@params != null)
            {
                this.m_multiPixelWidth.PushValue(@params.PixelWidth);
            }
            else
            {
                this.m_multiPixelWidth.PushMissingValue();
            }
            if (@params != null)
            {
                this.m_multiPixelHeight.PushValue(@params.PixelHeight);
            }
            else
            {
                this.m_multiPixelHeight.PushMissingValue();
            }
            if (@params != null)
            {
                this.m_multiGeoWidth.PushValue(@params.GeoWidth);
            }
            else
            {
                this.m_multiGeoWidth.PushMissingValue();
            }
            if (@params != null)
            {
                this.m_multiGeoHeight.PushValue(@params.GeoHeight);
            }
            else
            {
                this.m_multiGeoHeight.PushMissingValue();
            }
            if (@params != null)
            {
                this.m_multiNumCols.PushValue(@params.NumCols);
            }
            else
            {
                this.m_multiNumCols.PushMissingValue();
            }
            if (@params != null)
            {
                this.m_multiNumRows.PushValue(@params.NumRows);
            }
            else
            {
                this.m_multiNumRows.PushMissingValue();
            }
        }
    }
}
