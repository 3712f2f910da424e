using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace GeoEngineCLR
{
    /// <summary>
    /// One kind of settings across several jobs: each setting is collected from every job into a
    /// MultiStateSet, and a value written here is written to every job that has the settings.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class MultiParamsBase<P> : MNotifyPropertyChanged where P : class
    {
        private readonly List<Action> m_collectors = new List<Action>();
        protected IEnumerable<MEncodeJob> m_jobs;

        /// <summary>
        /// The job's settings of this kind, or null when it has none.
        /// </summary>
        protected abstract P GetParams(MEncodeJob job);

        public void Setup(IEnumerable<MEncodeJob> jobs)
        {
            m_jobs = jobs;
            Collect();
        }

        /// <summary>
        /// A set that collects one setting; it is filled by Setup.
        /// </summary>
        protected MultiStateSet<T> Track<T>(Func<P, T> getter)
        {
            MultiStateSet<T> set = new MultiStateSet<T>();
            m_collectors.Add(() =>
            {
                set.m_disablePropertyNotification = true;
                set.Clear();
                foreach (MEncodeJob job in m_jobs ?? new MEncodeJob[0])
                {
                    P p = GetParams(job);
                    if (p != null)
                        set.PushValue(getter(p));
                    else
                        set.PushMissingValue();
                }
                set.m_disablePropertyNotification = false;
            });
            return set;
        }

        /// <summary>
        /// Reads every tracked setting from the jobs again.
        /// </summary>
        protected void Collect()
        {
            foreach (Action collect in m_collectors)
                collect();
        }

        /// <summary>
        /// Writes value to every job that has the settings, then announces a change of the value
        /// or of whether the jobs differ; a visible change marks the set dirty.
        /// </summary>
        protected void Apply<T>(MultiStateSet<T> set, string propName, T value, Action<P, T> setter)
        {
            T firstValue = set.FirstValue;
            bool multi = set.MultiValues;
            set.m_disablePropertyNotification = true;
            set.Clear();
            foreach (MEncodeJob job in m_jobs ?? new MEncodeJob[0])
            {
                P p = GetParams(job);
                if (p != null)
                {
                    setter(p, value);
                    set.PushValue(value);
                }
                else
                {
                    set.PushMissingValue();
                }
            }
            set.m_disablePropertyNotification = false;
            bool changed = !Equals(firstValue, value);
            if (changed)
            {
                raise_ValidateEx(this, propName);
                raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            if (multi != set.MultiValues)
                raise_PropertyChanged(this, new PropertyChangedEventArgs("Multi" + propName));
            if (changed || multi != set.MultiValues)
                set.IsDirty = true;
        }
    }
}
