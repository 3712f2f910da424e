/*
 * Holds one MNITFSecurityMetadataParams per encode job and pushes string edits to all of them.
 * Setup must run first: it stores the jobs, lets the subclass record per-field values through
 * AddSubParams, then appends each job's parameters, or a missing entry, to m_multiThis.
 * ApplyNitfStringSetting reuses the stored jobs and calls GetParams again for each, so it works on
 * the current parameters rather than those captured by Setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using TelveLix;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public abstract class MultiNitfSecurityMetadataBase : MNotifyPropertyChanged
    {
        protected IEnumerable<MEncodeJob> m_jobs = null;

        /// <summary>
        /// A null result marks the job as missing in every set built from it.
        /// </summary>
        protected abstract MNITFSecurityMetadataParams GetParams(MEncodeJob mjob);

        protected abstract void AddSubParams(MEncodeJob job, MNITFSecurityMetadataParams @params);

        protected MultiStateSet<MNITFSecurityMetadataParams> m_multiThis;

        public MultiStateSet<MNITFSecurityMetadataParams> State => m_multiThis;

        public MultiNitfSecurityMetadataBase()
        {
            m_multiThis = new MultiStateSet<MNITFSecurityMetadataParams>();
        }

        /// <summary>
        /// Each job adds one entry to m_multiThis and, through AddSubParams, to the subclass's
        /// sets, so positions line up across them.
        /// </summary>
        public void Setup(IEnumerable<MEncodeJob> jobs)
        {
            m_jobs = jobs;
            using IEnumerator<MEncodeJob> enumerator = jobs.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MEncodeJob current = enumerator.Current;
                MNITFSecurityMetadataParams @params = GetParams(current);
                AddSubParams(current, @params);
                if (@params != null)
                {
                    m_multiThis.PushValue(@params);
                }
                else
                {
                    m_multiThis.PushMissingValue();
                }
            }
        }

        protected void ApplyNitfStringSetting(Action<MNITFSecurityMetadataParams, string> setter, MultiStateSet<string> multiset, string propName, string value)
        {
            string firstValue = multiset.FirstValue;
            bool multiValues = multiset.MultiValues;
            // Notifications stay off while Clear and the pushes run, and are restored before the
            // events below, so listeners see one change per edit.
            multiset.m_disablePropertyNotification = true;
            multiset.Clear();
            IEnumerable<MEncodeJob> jobs = m_jobs;
            if (jobs != null)
            {
                using IEnumerator<MEncodeJob> enumerator = jobs.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    MEncodeJob current = enumerator.Current;
                    MNITFSecurityMetadataParams @params = GetParams(current);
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
                // ValidateEx is raised before PropertyChanged for the same name, and only when the
                // old first value differs from the assigned one.
                raise_ValidateEx(this, propName);
                raise_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
            if (multiValues != multiset.MultiValues)
            {
                raise_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Multi" + propName));
            }
            if (firstValue != value || multiValues != multiset.MultiValues)
            {
                multiset.IsDirty = true;
            }
        }
    }
}
