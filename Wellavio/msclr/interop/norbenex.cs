/*
 * Provides a marshal_context that owns objects created during marshaling and disposes of them
 * together. When the context is disposed, each entry in _clean_up_list that implements IDisposable
 * is disposed, and other entries are skipped.
 */
using System;
using System.Collections.Generic;

namespace msclr.interop
{
    internal class context_node_base
    {
        public static bool _Needs_Context = true;
    }

    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        /// <summary>
        /// Walks the list in insertion order, so the first entry added is the first one disposed.
        /// </summary>
        private void CleanUp()
        {
            foreach (object item in _clean_up_list)
            {
                IDisposable disposable = item as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Follows the standard dispose pattern: cleanup runs only for explicit disposal (disposing
        /// true), not from a finalizer path, where the listed objects may already have been
        /// finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public class ContextGuard
        {
        }
    }
}
