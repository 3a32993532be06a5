namespace BelneLia.Artemis.UOM
{
    public partial class ArtemisUnitConversion
    {
        /// <summary>
        /// Allocate the 64-byte native converter and construct it there, the mirror of
        /// ReleaseConverter
        /// </summary>
        public unsafe ArtemisUnitConversion() {
                   global::UnitConversion * _pin_ptr = (global::UnitConversion*)NativeMethods.@new(64ul);
                   NativeMethods.UnitConversion_construct(_pin_ptr);
                   _uc = _pin_ptr;
        }

        /// <summary>
        /// Returns 0 and sets units to the names of that physical type when the native call yields
        /// a list. Otherwise it returns 1 and units keeps its incoming value.
        /// </summary>
        public virtual unsafe int GetListOfUnitsForPhysicalType(System.String physType, ref System.String[] units) {
                    sbyte * _pin_physType = null;
                    int status = 0;

                    System.IntPtr _pin_physType_tmp = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(physType.ToUpper());
                    _pin_physType = (sbyte*)_pin_physType_tmp.ToPointer();
                    sbyte ** _pin_units_tmp = NativeMethods.UnitConversion_getListOfUnitsForPhysicalType(_uc, _pin_physType);
                    if(_pin_units_tmp != null) {
                    // The native list is null-terminated and held by the converter, so the names
                    // are copied and nothing is freed.
                    int count = 0;
                    while (_pin_units_tmp[count] != null)
                        count++;
                    units = new System.String[count];
                    for (int i = 0; i < count; i++)
                        units[i] = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(new System.IntPtr(_pin_units_tmp[i]));
                    }

                    else
                        status = 1;
                System.Runtime.InteropServices.Marshal.FreeHGlobal(_pin_physType_tmp);

                    return status;
        }
    }
}
