using System.Collections.Generic;
using System.ComponentModel;
using TelveLix.LidarAppSupport;

namespace GeoEngineCLR
{
    /// <summary>
    /// Collects one setting from each of several jobs: a value per job that has the setting and a
    /// missing mark per job that has not. It tells whether the jobs share one value.
    /// </summary>
    public class MultiStateSet<T> : INotifyPropertyChanged
    {
        private readonly List<T> m_values = new List<T>();
        private int m_numMissing;
        private bool m_isDirty;

        /// <summary>
        /// While true, pushes and clears raise no PropertyChanged; set around batch updates.
        /// </summary>
        public bool m_disablePropertyNotification;

        public event PropertyChangedEventHandler PropertyChanged;

        public void PushValue(T value)
        {
            m_values.Add(value);
            Notify();
        }

        public void PushMissingValue()
        {
            m_numMissing++;
            Notify();
        }

        public void Clear()
        {
            m_values.Clear();
            m_numMissing = 0;
            Notify();
        }

        /// <summary>
        /// The first value pushed, or the type's default when none was.
        /// </summary>
        public T FirstValue
        {
            get { return m_values.Count > 0 ? m_values[0] : default(T); }
        }

        /// <summary>
        /// True when the pushed values are not all equal.
        /// </summary>
        public bool MultiValues
        {
            get { return NumDistinct > 1; }
        }

        /// <summary>
        /// True when every job gave a value and all the values are equal.
        /// </summary>
        public bool SingleValue
        {
            get { return NumDistinct == 1 && m_numMissing == 0; }
        }

        /// <summary>
        /// True when at least one job gave a value.
        /// </summary>
        public bool ValidValues
        {
            get { return m_values.Count > 0; }
        }

        public bool IsDirty
        {
            get { return m_isDirty; }
            set { m_isDirty = value; }
        }

        public MultiState State
        {
            get
            {
                if (m_values.Count == 0)
                    return MultiState.Consistent;
                return SingleValue ? MultiState.Identical : MultiState.Mixed;
            }
        }

        private int NumDistinct
        {
            get
            {
                List<T> distinct = new List<T>();
                foreach (T value in m_values)
                {
                    if (!distinct.Exists(d => SameValue(d, value)))
                        distinct.Add(value);
                }
                return distinct.Count;
            }
        }

        /// <summary>
        /// Arrays (per-band settings) are equal when their elements are.
        /// </summary>
        private static bool SameValue(T a, T b)
        {
            System.Collections.IList la = a as System.Collections.IList;
            System.Collections.IList lb = b as System.Collections.IList;
            if (la == null || lb == null)
                return Equals(a, b);
            if (la.Count != lb.Count)
                return false;
            for (int i = 0; i < la.Count; i++)
            {
                if (!Equals(la[i], lb[i]))
                    return false;
            }
            return true;
        }

        private void Notify()
        {
            if (m_disablePropertyNotification || PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs("FirstValue"));
            PropertyChanged(this, new PropertyChangedEventArgs("MultiValues"));
            PropertyChanged(this, new PropertyChangedEventArgs("SingleValue"));
            PropertyChanged(this, new PropertyChangedEventArgs("State"));
        }
    }
}
