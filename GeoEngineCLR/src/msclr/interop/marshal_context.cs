using System;
using System.Collections.Generic;

namespace msclr.interop
{
    // This is not sealed to allow it to be derived from. Some marshalling classes will
    // actually derive from this class to give users strongly typed marshal contexts.
    internal class marshal_context : IDisposable
    {
        /// <summary>
        /// Holds the objects allocated for one marshalling scope; every IDisposable in it is
        /// disposed along with the context.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// Items are disposed in the order they were added. Entries that are not IDisposable are
        /// skipped.
        /// </summary>
        private void free_memory()
        {
            foreach (object obj in _clean_up_list)
            {
                IDisposable d = obj as IDisposable;
                if (d != null)
                    d.Dispose();
            }
        }

        /// <summary>
        /// Only an explicit Dispose frees memory; the context has no finalizer of its own, and each
        /// holder relies on its own finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                free_memory();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
