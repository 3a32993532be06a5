/*
 * Moves strings between managed code and a native unit-conversion object and releases the native
 * memory involved. ArtemisUnitConversion holds a pointer to a 64-byte native UnitConversion. Each
 * query copies its upper-cased string arguments into temporary ANSI buffers, calls the native
 * function, copies any returned ANSI string into a managed string and frees the temporaries.
 * Queries return 0 when the native call yields a string and 1 when it yields null. The
 * msclr.interop helpers own native buffers and free them through Dispose or their finalizer.
 * marshal_context disposes the IDisposable entries in its list.
 */
#pragma warning disable 1591

namespace msclr.interop
{
    using System;
    using System.Collections.Generic;
    using System.Security.Permissions;
    using System.Security;
    
    internal class context_node_base {
        public context_node_base() {}
        /// <summary>
        /// Static, so one value is shared by every derived type; it starts as true.
        /// </summary>
        public static bool _Needs_Context = true;
    }
    
    internal class marshal_context : IDisposable {
        /// <summary>
        /// Readonly, so the same list lasts for the context's whole life; entries stay in it after
        /// free_up_list has disposed them.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list =new LinkedList<object>();
        
        public marshal_context() {}
        
        /// <summary>
        /// Walks the list from first entry to last, disposing each IDisposable entry and skipping
        /// the rest, so an entry added earlier is released before one added later.
        /// </summary>
        private void free_up_list() {
            foreach (object obj in _clean_up_list) {
                IDisposable d = obj as IDisposable;
                if (d != null)
                    d.Dispose();
            }
        }
        
        /// <summary>
        /// Only an explicit Dispose releases the list; with disposing false nothing happens, and
        /// the class declares no finalizer, so nothing here releases the entries of a context that
        /// is never disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing)
                // A chance to guarantee predictable sequencing of method
                // calls, but in return performance hit, as an extra collection is
                // maintained
                free_up_list();
        }
        
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Owns a native buffer reached through _ptr and hands it to NativeMethods.DeleteBuffer when
    /// disposed or finalized.
    /// </summary>
    internal class NativeMemoryHandle
        : context_node_base, IDisposable {
        private unsafe sbyte* _ptr;
    
        private unsafe void __delete() {
            NativeMethods.DeleteBuffer(_ptr);
        }
        
        /// <summary>
        /// The disposing flag is ignored; Dispose suppresses the finalizer afterwards, so an
        /// explicitly disposed handle does not reach __delete a second time from its finalizer.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing) {
            // The native buffer is released on dispose as well as on finalization
            __delete();
        }
        
        ~NativeMemoryHandle() {
            Dispose(false);
        }
        
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    
    internal class UnmanagedUnicodeString
        : context_node_base, IDisposable {
        private System.IntPtr _ip;
        /// <summary>
        /// Copies the string into a new null-terminated UTF-16 block on the global heap and writes
        /// its address through _to_object; the caller's char* is valid only until __delete frees
        /// that block.
        /// </summary>
        public unsafe UnmanagedUnicodeString(char** _to_object, System.String _from_object) {
            _ip = System.Runtime.InteropServices.
                Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip;
        }
    
        private void __delete() {
            // The zero check covers a null source string, for which Marshal.StringToHGlobalUni
            // returns IntPtr.Zero, and a second Dispose, as _ip is cleared once freed.
            if (_ip != System.IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(_ip);
                _ip = System.IntPtr.Zero;
            }
        }
        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing) {
            // Both branches call __delete, so the block is freed whether cleanup comes from
            // Dispose or from the finalizer.
            if (disposing)
                __delete();
            else {
                // In destruction sequencing is undecided and is left for finalization
                __delete();
            }
        }
        
        ~UnmanagedUnicodeString() {
            Dispose(false);
        }
        
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace BelneLia.Artemis.UOM 
{
    /// <summary>
    /// Unit Conversion class that performs managed calls to unmanaged code
    /// </summary>
    public partial class ArtemisUnitConversion : IUnitConversion, System.IDisposable
    {
        /// <summary>
        /// Native converter instance, sized 64 bytes by UnitConversion's layout; every query passes
        /// it unchanged to NativeMethods, and ReleaseConverter sets it to null.
        /// </summary>
        private unsafe global::UnitConversion * _uc;

        /// <summary>
        /// Release the native converter on explicit disposal
        /// </summary>
        private unsafe void ReleaseConverter() {
                   // Cleanup must run while the object is still live. Only after that is its
                   // 64-byte storage handed back to delete, and the field cleared so a second
                   // Dispose releases nothing.
                   global::UnitConversion * _pin_ptr = _uc;
                   if(_pin_ptr != null)
                   {
                         NativeMethods.UnitConversion_cleanup(_pin_ptr);
                         NativeMethods.delete(_pin_ptr, 64ul);
                         _uc = null;
                   }
        }

        /// <summary>
        /// Release the native converter on finalization
        /// </summary>
        private unsafe void FinalizeConverter() {
                   // Runs the same cleanup and 64-byte delete as ReleaseConverter but leaves _uc
                   // as it is.
                   global::UnitConversion * _pin_ptr = _uc;
                   if(_pin_ptr != null)
                   {
                         NativeMethods.UnitConversion_cleanup(_pin_ptr);
                         NativeMethods.delete(_pin_ptr, 64ul);
                   }
        }

        /// <summary>
        /// Upper-cases physicalType, passes it as a temporary ANSI string and frees that buffer
        /// after the native call; a null physicalType throws from ToUpper before anything is
        /// allocated.
        /// </summary>
        public virtual unsafe int SetPhysicalType(System.String physicalType) {
                  sbyte * _pin_physicalType = null;
                  
                  System.IntPtr _pin_physicalType_tmp = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(physicalType.ToUpper());
                  _pin_physicalType = (sbyte*)_pin_physicalType_tmp.ToPointer();
                  NativeMethods.UnitConversion_setPhysicalType(_uc, _pin_physicalType);
                  System.Runtime.InteropServices.Marshal.FreeHGlobal(_pin_physicalType_tmp);

                  // The result is 0 whatever the native call did, unlike the query methods, which
                  // report 1 when the native side returns null.
                  return 0;
        }
        
        /// <summary>
        /// Chains two lookups: first the unit's physical type, then the units of that type.
        /// </summary>
        public virtual int GetListOfUnits(System.String currUnit, ref System.String[] units) {
                    System.String physType = null;
                    int status = GetPhysicalTypeForUnit(currUnit.ToUpper(), ref physType);

                    // If the type lookup returns 1, units is left untouched and 1 is returned;
                    // only status 0 reaches the second call, whose status is then returned.
                    if (status == 0)
                    {
                        status = GetListOfUnitsForPhysicalType(physType, ref units);
                    }

                    return status;
        }
        
        /// <summary>
        /// ptype is written only when the native call returns a non-null pointer; otherwise it
        /// keeps the caller's value and 1 is returned.
        /// </summary>
        public virtual unsafe int GetPhysicalTypeForUnit(System.String unit, ref System.String ptype) {
                    sbyte * _pin_unit = null;
                    sbyte * _pin_ptype = null;
                    int status = 0;

                    // Upper-casing means that "kg" and "KG" reach native code as the same string.
                    System.IntPtr _pin_unit_tmp = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(unit.ToUpper());
                    _pin_unit = (sbyte*)_pin_unit_tmp.ToPointer();
                    sbyte * _pin_ptype_tmp = NativeMethods.UnitConversion_getPhysicalTypeForUnit(_uc, _pin_unit);
                    if(_pin_ptype_tmp != null) {
                    _pin_ptype = _pin_ptype_tmp;
                    {
                    System.IntPtr _pin_str = new System.IntPtr(_pin_ptype);
                    // PtrToStringAnsi copies the native characters up to the terminating null into
                    // a managed string; the returned native buffer is not freed here.
                    ptype = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_pin_str);
                    }
                    }

                    else
                        status = 1;
                // The temporary input buffer is freed on both the status-0 and the status-1 path,
                // after any returned string has been copied.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(_pin_unit_tmp);

                    return status;
        }
        
        /// <summary>
        /// Derives a product flow unit from a product yield unit and a feed flow unit. Both inputs
        /// are upper-cased into separate ANSI buffers. prodFlowUnit changes only on a non-null
        /// native result; otherwise the status is 1.
        /// </summary>
        public virtual unsafe int GetProdFlowUnitFromYieldUnit(System.String prodYieldUnit, System.String feedFlowUnit, ref System.String prodFlowUnit) {
                    sbyte * _pin_prodYieldUnit = null;
                    sbyte * _pin_feedFlowUnit = null;
                    sbyte * _pin_prodFlowUnit = null;
                    int status = 0;

                    System.IntPtr _pin_prodYieldUnit_tmp = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(prodYieldUnit.ToUpper());
                    _pin_prodYieldUnit = (sbyte*)_pin_prodYieldUnit_tmp.ToPointer();
                    System.IntPtr _pin_feedFlowUnit_tmp = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(feedFlowUnit.ToUpper());
                    _pin_feedFlowUnit = (sbyte*)_pin_feedFlowUnit_tmp.ToPointer();
                    sbyte * _pin_prodFlowUnit_tmp = NativeMethods.UnitConversion_getProdFlowUnitFromYieldUnit(_uc, _pin_prodYieldUnit, _pin_feedFlowUnit);
                    if(_pin_prodFlowUnit_tmp != null) {
                    _pin_prodFlowUnit = _pin_prodFlowUnit_tmp;
                    {
                    System.IntPtr _pin_str = new System.IntPtr(_pin_prodFlowUnit);
                    prodFlowUnit = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_pin_str);
                    }
                    }

                    else
                        status = 1;
                // Both temporaries are freed after the result copy, whichever status was set.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(_pin_prodYieldUnit_tmp);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(_pin_feedFlowUnit_tmp);

                    return status;
        }
        
        /// <summary>
        /// Has the same shape as GetProdFlowUnitFromYieldUnit with the roles of the product units
        /// swapped: it uses the same marshalling, sets status to 0 or 1 and frees both temporaries.
        /// </summary>
        public virtual unsafe int GetProdYieldUnitFromFlowUnit(System.String prodFlowUnit, System.String feedFlowUnit, ref System.String prodYieldUnit) {
                    sbyte * _pin_prodFlowUnit = null;
                    sbyte * _pin_feedFlowUnit = null;
                    sbyte * _pin_prodYieldUnit = null;
                    int status = 0;

                    System.IntPtr _pin_prodFlowUnit_tmp = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(prodFlowUnit.ToUpper());
                    _pin_prodFlowUnit = (sbyte*)_pin_prodFlowUnit_tmp.ToPointer();
                    System.IntPtr _pin_feedFlowUnit_tmp = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(feedFlowUnit.ToUpper());
                    _pin_feedFlowUnit = (sbyte*)_pin_feedFlowUnit_tmp.ToPointer();
                    sbyte * _pin_prodYieldUnit_tmp = NativeMethods.UnitConversion_getProdYieldUnitFromFlowUnit(_uc, _pin_prodFlowUnit, _pin_feedFlowUnit);
                    if(_pin_prodYieldUnit_tmp != null) {
                    _pin_prodYieldUnit = _pin_prodYieldUnit_tmp;
                    {
                    System.IntPtr _pin_str = new System.IntPtr(_pin_prodYieldUnit);
                    prodYieldUnit = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_pin_str);
                    }
                    }

                    else
                        status = 1;
                System.Runtime.InteropServices.Marshal.FreeHGlobal(_pin_prodFlowUnit_tmp);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(_pin_feedFlowUnit_tmp);

                    return status;
        }

        /// <summary>
        /// Chooses the release path by disposing: true runs ReleaseConverter, which clears _uc;
        /// false runs FinalizeConverter, which leaves the field set.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(System.Boolean disposing) 
            {
                if (disposing)
                    // A chance to guarantee predictable release of the
                    // native converter
                    ReleaseConverter();
                else {
                    // In destruction sequencing is undecided and is left for
                    // finalization
                    FinalizeConverter();
                }
            }
        ~ArtemisUnitConversion() {
                    Dispose(false);
                }
        /// <summary>
        /// Releases the converter immediately and suppresses the finalizer, so Dispose(false) does
        /// not run for this object later.
        /// </summary>
        public void Dispose() {
                    Dispose(true);
                    System.GC.SuppressFinalize(this);
                }
    }

}

/// <summary>
/// Native object layout: Size = 64 pads the struct to the 64 bytes that both release paths pass to
/// delete, though the one declared field covers only 8 of them.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct UnitConversion
{
    private long _data;
}
