// Stand-in for the native engine (not the engine itself): the fields of a native object, kept as
// named values in a managed state object that NativeHeap attaches to the object's block. Copying a
// native object clones its state (owned sub-objects included); operator== compares the states.
using System;
using System.Collections;
using System.Collections.Generic;

namespace NativeEngine
{
    /// <summary>
    /// A native object owned by another one (a source's cropping parameters, a job's sink, ...):
    /// copied with its owner, compared by state.
    /// </summary>
    public sealed unsafe class NativeBlock : ICloneable
    {
        public IntPtr Pointer;

        public NativeBlock(IntPtr pointer)
        {
            Pointer = pointer;
        }

        public object Clone()
        {
            if (Pointer == IntPtr.Zero)
                return new NativeBlock(IntPtr.Zero);
            void* p = NativeHeap.Allocate((ulong)IntPtr.Size);
            NativeHeap.Copy(p, (void*)Pointer);
            return new NativeBlock((IntPtr)p);
        }

        public override bool Equals(object obj)
        {
            NativeBlock other = obj as NativeBlock;
            return other != null && NativeHeap.SameState((void*)Pointer, (void*)other.Pointer);
        }

        public override int GetHashCode()
        {
            object s = NativeHeap.State((void*)Pointer);
            return s == null ? 0 : s.GetHashCode();
        }
    }

    /// <summary>
    /// The named fields of one native object. Kind names the native class.
    /// </summary>
    public class NativeState : ICloneable
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public string Kind;

        public NativeState()
        {
        }

        public NativeState(string kind)
        {
            Kind = kind;
        }

        public T Get<T>(string name, T dflt = default(T))
        {
            object value;
            if (m_values.TryGetValue(name, out value) && value is T)
                return (T)value;
            return dflt;
        }

        /// <summary>
        /// Stores a value; true when it differs from the one held before.
        /// </summary>
        public bool Set(string name, object value)
        {
            object old;
            bool had = m_values.TryGetValue(name, out old);
            m_values[name] = value;
            return !had || !Same(old, value);
        }

        public IEnumerable<string> Names
        {
            get { return new List<string>(m_values.Keys); }
        }

        public object Clone()
        {
            NativeState copy = (NativeState)MemberwiseClone();
            typeof(NativeState).GetField("m_values", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(copy, new Dictionary<string, object>());
            foreach (KeyValuePair<string, object> kv in m_values)
                copy.m_values[kv.Key] = CloneValue(kv.Value);
            return copy;
        }

        private static object CloneValue(object value)
        {
            if (value is NativeBlock || value is NativeState)
                return ((ICloneable)value).Clone();
            if (value is NativeBlock[])
                return Array.ConvertAll((NativeBlock[])value, b => (NativeBlock)b.Clone());
            if (value is Array)
                return ((Array)value).Clone();
            if (value is IList && value.GetType().IsGenericType)
                return Activator.CreateInstance(value.GetType(), value);
            return value;
        }

        public override bool Equals(object obj)
        {
            NativeState other = obj as NativeState;
            if (other == null || other.GetType() != GetType() || other.Kind != Kind || other.m_values.Count != m_values.Count)
                return false;
            foreach (KeyValuePair<string, object> kv in m_values)
            {
                object value;
                if (!other.m_values.TryGetValue(kv.Key, out value) || !Same(kv.Value, value))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = Kind == null ? 0 : Kind.GetHashCode();
            foreach (KeyValuePair<string, object> kv in m_values)
            {
                if (kv.Value != null && !(kv.Value is IEnumerable) || kv.Value is string)
                    hash ^= kv.Key.GetHashCode() * 31 + kv.Value.GetHashCode();
            }
            return hash;
        }

        private static bool Same(object a, object b)
        {
            IList la = a as IList;
            IList lb = b as IList;
            if (la == null || lb == null || a is string)
                return Equals(a, b);
            if (la.Count != lb.Count)
                return false;
            for (int i = 0; i < la.Count; i++)
            {
                if (!Same(la[i], lb[i]))
                    return false;
            }
            return true;
        }
    }
}
