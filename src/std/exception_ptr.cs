/*
 * Holds a 16-byte native exception pointer as an opaque struct, with static helpers that forward
 * copying and destruction to native code.
 */
namespace std
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct exception_ptr
    {
        /// <summary>
        /// Declares 8 of the 16 bytes; the Size setting pads the rest.
        /// </summary>
        private long _Ptr;

        public static unsafe void CopyExceptionPtr(exception_ptr * _Left, exception_ptr * _Right)
        {
            NativeMethods.__ExceptionPtrCopy(_Left, _Right);
        }
        public static unsafe void DestroyExceptionPtr(exception_ptr * _Left)
        {
            NativeMethods.__ExceptionPtrDestroy(_Left);
        }
    }
}
