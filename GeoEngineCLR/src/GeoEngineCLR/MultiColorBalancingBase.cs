/*
 * Keeps one colour-balancing parameter object per encode job and lets a single edit be applied to
 * all of them at once. Setup walks the jobs, asks the subclass for each job's parameters, lets it
 * record per-field values, and records the parameters themselves in m_multiThis, with a
 * missing-value entry where a job has none. The Apply helpers later rewrite one field on every job
 * through a setter and rebuild that field's MultiStateSet in job order while its notifications are
 * off. They then raise change events and set IsDirty by comparing the set's state before and
 * after.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public abstract class MultiColorBalancingBase : MNotifyPropertyChanged
    {
        /// <summary>
        /// Set by Setup and enumerated again by every Apply helper, so a lazily built sequence is
        /// re-evaluated each time; while it is null the helpers only clear the set.
        /// </summary>
        protected IEnumerable<MEncodeJob> m_jobs = null;

        /// <summary>
        /// May return null for a job; every caller then pushes a missing-value entry, so set
        /// positions stay aligned with job order.
        /// </summary>
        protected abstract MColorBalancingParams GetParams(MEncodeJob mjob);

        /// <summary>
        /// Called by Setup once per job, before m_multiThis is updated, with params possibly null.
        /// </summary>
        protected abstract void AddSubParams(MEncodeJob job, MColorBalancingParams @params);

        protected MultiStateSet<MColorBalancingParams> m_multiThis;

        public MultiStateSet<MColorBalancingParams> State => m_multiThis;

        public MultiColorBalancingBase()
        {
            m_multiThis = new MultiStateSet<MColorBalancingParams>();
        }

        /// <summary>
        /// jobs must not be null, since it is enumerated directly; entries are appended to the
        /// existing sets without clearing them.
        /// </summary>
        public void Setup(IEnumerable<MEncodeJob> jobs)
        {
            m_jobs = jobs;
            using IEnumerator<MEncodeJob> enumerator = jobs.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MEncodeJob current = enumerator.Current;
                MColorBalancingParams @params = GetParams(current);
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
        /// Rewrites one boolean field on every job and rebuilds multiset to match. Example: old
        /// FirstValue false, value true, on jobs that all have params: ValidateEx and the property
        /// event fire because false differs from true, a Multi event fires only if MultiValues now
        /// reports a different state, and IsDirty is set.
        /// </summary>
        protected void ApplyBoolSetting(Action<MColorBalancingParams, bool> setter, MultiStateSet<bool> multiset, string propName, [MarshalAs(UnmanagedType.U1)] bool value)
        {
            // The old first value and mixed state are captured before Clear, so the later
            // comparisons can tell what changed.
            bool firstValue = multiset.FirstValue;
            bool multiValues = multiset.MultiValues;
            // Suppresses the set's own notifications during Clear and the pushes; the events are
            // raised once below instead.
            multiset.m_disablePropertyNotification = true;
            multiset.Clear();
            IEnumerable<MEncodeJob> jobs = m_jobs;
            if (jobs != null)
            {
                using IEnumerator<MEncodeJob> enumerator = jobs.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    MEncodeJob current = enumerator.Current;
                    MColorBalancingParams @params = GetParams(current);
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
            // Compares against the old first value, not the rebuilt one, so validation and the
            // property event run only when the assigned value differs from what was shown before.
            if (firstValue != value)
            {
                raise_ValidateEx(this, propName);
                raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            // The Multi-prefixed event reports a change in whether the jobs hold differing values;
            // for example, propName SeamLineMasking raises MultiSeamLineMasking.
            if (multiValues != multiset.MultiValues)
            {
                raise_PropertyChanged(this, new PropertyChangedEventArgs("Multi" + propName));
            }
            // IsDirty is only ever set here, never cleared, so an edit that changes nothing leaves
            // any earlier dirty flag as it was.
            if (firstValue != value || multiValues != multiset.MultiValues)
            {
                multiset.IsDirty = true;
            }
        }

        /// <summary>
        /// Same flow as ApplyBoolSetting for strings; != on strings compares contents, so assigning
        /// an equal string raises no property event.
        /// </summary>
        protected void ApplyStringSetting(Action<MColorBalancingParams, string> setter, MultiStateSet<string> multiset, string propName, string value)
        {
            string firstValue = multiset.FirstValue;
            bool multiValues = multiset.MultiValues;
            multiset.m_disablePropertyNotification = true;
            multiset.Clear();
            IEnumerable<MEncodeJob> jobs = m_jobs;
            if (jobs != null)
            {
                using IEnumerator<MEncodeJob> enumerator = jobs.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    MEncodeJob current = enumerator.Current;
                    MColorBalancingParams @params = GetParams(current);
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
                raise_ValidateEx(this, propName);
                raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            if (multiValues != multiset.MultiValues)
            {
                raise_PropertyChanged(this, new PropertyChangedEventArgs("Multi" + propName));
            }
            if (firstValue != value || multiValues != multiset.MultiValues)
            {
                multiset.IsDirty = true;
            }
        }

        /// <summary>
        /// Same flow for arrays, but != on arrays compares references, so a new array with
        /// identical elements still counts as a change; the same array reference is passed to every
        /// setter and pushed into the set.
        /// </summary>
        protected void ApplyUniformSetting(Action<MColorBalancingParams, MUniformColorBalancingParams[]> setter, MultiStateSet<MUniformColorBalancingParams[]> multiset, string propName, MUniformColorBalancingParams[] value)
        {
            MUniformColorBalancingParams[] firstValue = multiset.FirstValue;
            bool multiValues = multiset.MultiValues;
            multiset.m_disablePropertyNotification = true;
            multiset.Clear();
            IEnumerable<MEncodeJob> jobs = m_jobs;
            if (jobs != null)
            {
                using IEnumerator<MEncodeJob> enumerator = jobs.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    MEncodeJob current = enumerator.Current;
                    MColorBalancingParams @params = GetParams(current);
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
                raise_ValidateEx(this, propName);
                raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            if (multiValues != multiset.MultiValues)
            {
                raise_PropertyChanged(this, new PropertyChangedEventArgs("Multi" + propName));
            }
            if (firstValue != value || multiValues != multiset.MultiValues)
            {
                multiset.IsDirty = true;
            }
        }

        /// <summary>
        /// Non-uniform counterpart of ApplyUniformSetting, with the same reference comparison and
        /// the same single array reference shared across jobs.
        /// </summary>
        protected void ApplyNonUniformSetting(Action<MColorBalancingParams, MNonUniformColorBalancingParams[]> setter, MultiStateSet<MNonUniformColorBalancingParams[]> multiset, string propName, MNonUniformColorBalancingParams[] value)
        {
            MNonUniformColorBalancingParams[] firstValue = multiset.FirstValue;
            bool multiValues = multiset.MultiValues;
            multiset.m_disablePropertyNotification = true;
            multiset.Clear();
            IEnumerable<MEncodeJob> jobs = m_jobs;
            if (jobs != null)
            {
                using IEnumerator<MEncodeJob> enumerator = jobs.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    MEncodeJob current = enumerator.Current;
                    MColorBalancingParams @params = GetParams(current);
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
                raise_ValidateEx(this, propName);
                raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            if (multiValues != multiset.MultiValues)
            {
                raise_PropertyChanged(this, new PropertyChangedEventArgs("Multi" + propName));
            }
            if (firstValue != value || multiValues != multiset.MultiValues)
            {
                multiset.IsDirty = true;
            }
        }
    }
}
