/*
 * Applies the same multi-job pattern to NITF file metadata. Setup lets the subclass capture
 * per-field values, then records one MNITFFileMetadataParams per encode job, or a missing entry.
 * ApplyNitfFileStringSetting writes one string field to every job through a setter and refills the
 * set with notifications off. ValidateEx, the property event, the Multi-prefixed event and IsDirty
 * then follow from comparing the old first value and mixed state with the new ones.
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
    public abstract class MultiNitfFileMetadataBase : MNotifyPropertyChanged
    {
        protected IEnumerable<MEncodeJob> m_jobs = null;

        protected abstract MNITFFileMetadataParams GetParams(MEncodeJob mjob);

        protected abstract void AddSubParams(MEncodeJob job, MNITFFileMetadataParams @params);

        protected MultiStateSet<MNITFFileMetadataParams> m_multiThis;

        public MultiStateSet<MNITFFileMetadataParams> State => m_multiThis;

        public MultiNitfFileMetadataBase()
        {
            m_multiThis = new MultiStateSet<MNITFFileMetadataParams>();
        }

        public void Setup(IEnumerable<MEncodeJob> jobs)
        {
            // Stored for later Apply calls; jobs must be non-null, because it is enumerated at
            // once.
            m_jobs = jobs;
            using IEnumerator<MEncodeJob> enumerator = jobs.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MEncodeJob current = enumerator.Current;
                MNITFFileMetadataParams @params = GetParams(current);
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

        /// <summary>
        /// Example: old FirstValue "A" and value "A": with MultiValues unchanged, no event fires
        /// and IsDirty is left as it was; if MultiValues changed, only the Multi event fires and
        /// IsDirty is set.
        /// </summary>
        protected void ApplyNitfFileStringSetting(Action<MNITFFileMetadataParams, string> setter, MultiStateSet<string> multiset, string propName, string value)
        {
            string firstValue = multiset.FirstValue;
            bool multiValues = multiset.MultiValues;
            multiset.m_disablePropertyNotification = true;
            multiset.Clear();
            IEnumerable<MEncodeJob> jobs = m_jobs;
            // With no jobs stored, the set is just left cleared.
            if (jobs != null)
            {
                using IEnumerator<MEncodeJob> enumerator = jobs.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    MEncodeJob current = enumerator.Current;
                    MNITFFileMetadataParams @params = GetParams(current);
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
            // Strings compare by content, so an equal string counts as unchanged even when it is a
            // different instance.
            if (firstValue != value)
            {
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
