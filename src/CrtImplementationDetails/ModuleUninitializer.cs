/*
 * Runs registered cleanup handlers when the application domain unloads or the process exits. The
 * static constructor creates the lock and then a single instance, which subscribes
 * SingletonDomainUnload to both events. AddHandler pushes handlers onto the inherited Stack, and
 * SingletonDomainUnload invokes them. Both hold the same lock, so registration and invocation
 * never overlap.
 */
namespace CrtImplementationDetails
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.ConstrainedExecution;
    using System.Security;
    using System.Threading;
    
    #pragma warning disable 1591

    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Created before the instance in the static constructor, so AddHandler and
        /// SingletonDomainUnload have a lock to take from the first call on.
        /// </summary>
        private static object _lock;
        internal static ModuleUninitializer _ModuleUninitializer;
        
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // lockTaken becomes true only once the lock is actually taken, so Exit in finally never
            // runs for a lock that was not acquired.
            bool lockTaken = false;
            // Marks the try block as a constrained execution region, so the finally that releases
            // the lock is prepared in advance and can still run under resource pressure.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(_lock, ref lockTaken);
                // Prepares the handler for constrained execution before it is stored, so it can
                // later be invoked inside the unload-time constrained region.
                RuntimeHelpers.PrepareDelegate(handler);
                base.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lock);
                }
            }
        }
        
        [SecurityCritical]
        static ModuleUninitializer()
        {
            _lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(_lock, ref lockTaken);
                // A Stack enumerates from the top, so handlers run in reverse order of
                // registration: with A added and then B, B runs before A.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lock);
                }
    	    }
        }
    }
}
