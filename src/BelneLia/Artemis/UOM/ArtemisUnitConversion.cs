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

        public virtual int GetListOfUnitsForPhysicalType(System.String physType, ref System.String[] units) {
                    return 1;
        }
    }
}
