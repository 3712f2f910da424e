/*
 * Gathers the scaling parameters of several encode jobs so they can be shown and edited as one.
 * Setup walks the jobs once. For each job it asks the subclass for an MScalingParams through
 * GetParams, lets AddSubParams record each field in its own MultiStateSet, and records the params
 * object in m_multiThis. A job with no params gets a missing entry instead, so every set holds one
 * entry per job in job order. The SetScaling helpers write a single value into every job's params,
 * rebuild the matching set, and then raise validation and change events. MultiScalingParams tracks
 * five fields this way.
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
    /// Subclasses supply GetParams and AddSubParams, and both must cope with jobs whose params are
    /// null.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class MultiScalingBase : MNotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until Setup runs; while it is null, the setters only clear their set. After
        /// Setup it holds the caller's sequence by reference, and every setter enumerates it again
        /// and calls GetParams afresh for each job.
        /// </summary>
        protected IEnumerable<MEncodeJob> m_jobs;
        protected MultiStateSet<MScalingParams> m_multiThis;

        /// <summary>
        /// May return null; every caller treats null as a missing value rather than an error.
        /// </summary>
        protected abstract MScalingParams GetParams(MEncodeJob mjob);

        /// <summary>
        /// Setup calls this for every job, passing null params as well, before it pushes that job's
        /// entry into m_multiThis.
        /// </summary>
        protected abstract void AddSubParams(MEncodeJob job, MScalingParams @params);

        public MultiStateSet<MScalingParams> State
        {
            get { return m_multiThis; }
        }

        public MultiScalingBase()
        {
            this.m_jobs = null;
            this.m_multiThis = new MultiStateSet<MScalingParams>();
        }

        /// <summary>
        /// jobs must not be null, because the foreach would throw. Nothing clears the sets first,
        /// so each call appends one more entry per job to whatever is already there.
        /// </summary>
        public void Setup(IEnumerable<MEncodeJob> jobs)
        {
            this.m_jobs = jobs;
            foreach (var job in jobs)
            {
                MScalingParams paramsz = this.GetParams(job);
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
        /// Writes value into every job's params and rebuilds multiset to match. Example: jobs A, B
        /// and C, where B has no params. Afterwards A and C hold value, and the set holds value,
        /// then a missing entry, then value.
        /// </summary>
        protected void SetScalingMethod(Action<MScalingParams, MScalingParams.MethodType> setter, MultiStateSet<MScalingParams.MethodType> multiset, string propName, MScalingParams.MethodType value)
        {
            // FirstValue and MultiValues are captured before the rebuild, so the events below
            // compare the old state with the new one.
            MScalingParams.MethodType firstValue = multiset.FirstValue;
            bool multi = multiset.MultiValues;
            // The flag stays true while the set is cleared and refilled, and is reset before any
            // event below is raised.
            multiset.m_disablePropertyNotification = true;
            // Clearing first makes the set hold only the values just written, with one entry per
            // job.
            multiset.Clear();
            var _jobs = this.m_jobs;
            if (_jobs != null)
            {
                foreach (var job in _jobs)
                {
                    MScalingParams @params = this.GetParams(job);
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
            // Compares value only with the old first entry. Example: the old entries are
            // ShiftInner, ShiftOuter and value is ShiftInner. No propName event is raised,
            // although the second job changed; only the Multi check below may fire.
            if (firstValue != value)
            {
                // Validation is raised before PropertyChanged, so validators run before listeners
                // see the change.
                this.raise_ValidateEx(this, propName);
                this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            if (multi != multiset.MultiValues)
            {
                // For example, with propName "Method" this raises "MultiMethod".
                this.raise_PropertyChanged(this, new PropertyChangedEventArgs("Multi" + propName));
            }
            if ((firstValue != value) || (multi != multiset.MultiValues))
            {
                // IsDirty is set only when at least one of the two event conditions held.
                multiset.IsDirty = true;
            }
        }

        /// <summary>
        /// Follows the same steps as SetScalingMethod. If value is NaN, the != test is always true,
        /// so the events fire on every call.
        /// </summary>
        protected void SetScalingDouble(Action<MScalingParams, double> setter, MultiStateSet<double> multiset, string propName, double value)
        {
            double firstValue = multiset.FirstValue;
            bool multi = multiset.MultiValues;
            multiset.m_disablePropertyNotification = true;
            multiset.Clear();
            var _jobs = this.m_jobs;
            if (_jobs != null)
            {
                foreach (var job in _jobs)
                {
                    MScalingParams @params = this.GetParams(job);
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
        /// Follows the same steps as SetScalingMethod for unsigned fields, such as PixelWidth or
        /// PixelHeight.
        /// </summary>
        protected void SetScalingUInt(Action<MScalingParams, uint> setter, MultiStateSet<uint> multiset, string propName, uint value)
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
                    MScalingParams @params = this.GetParams(job);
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
    public partial class MultiScalingParams : MultiScalingBase
    {
        /// <summary>
        /// One set per field. AddSubParams fills all of them for each job, keeping them aligned
        /// with m_multiThis.
        /// </summary>
        protected MultiStateSet<MScalingParams.MethodType> m_multiMethod = new MultiStateSet<MScalingParams.MethodType>();
        protected MultiStateSet<double> m_multiMag = new MultiStateSet<double>();
        protected MultiStateSet<double> m_multiRes = new MultiStateSet<double>();
        protected MultiStateSet<uint> m_multiPixelWidth = new MultiStateSet<uint>();
        protected MultiStateSet<uint> m_multiPixelHeight = new MultiStateSet<uint>();
        /// <summary>
        /// Reports only the first job's value; MultiMethod holds the values of all jobs.
        /// </summary>
        public MScalingParams.MethodType Method
        {
            get { return m_multiMethod.FirstValue; }
        }
        public MultiStateSet<MScalingParams.MethodType> MultiMethod
        {
            get { return m_multiMethod; }
        }
        public double Mag
        {
            get { return m_multiMag.FirstValue; }
        }
        public MultiStateSet<double> MultiMag
        {
            get { return m_multiMag; }
        }
        public double Res
        {
            get { return m_multiRes.FirstValue; }
        }
        public MultiStateSet<double> MultiRes
        {
            get { return m_multiRes; }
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


        public MultiScalingParams(IEnumerable<MEncodeJob> jobs)
        {
            // Setup runs in the constructor body, after the field initializers have created the
            // sets that AddSubParams fills.
            Setup(jobs);
        }

        /// <summary>
        /// Each of the five sets receives exactly one entry per call, either a value or a missing
        /// marker.
        /// </summary>
        protected override void AddSubParams(MEncodeJob job, MScalingParams @params)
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
                this.m_multiMag.PushValue(@params.Mag);
            }
            else
            {
                this.m_multiMag.PushMissingValue();
            }
            if (@params != null)
            {
                this.m_multiRes.PushValue(@params.Res);
            }
            else
            {
                this.m_multiRes.PushMissingValue();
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
        }
    }
}
