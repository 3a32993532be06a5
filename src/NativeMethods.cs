/*
 * Declares the entry points of the native unit converter library. Each one that acts on a
 * converter takes its pointer first. The ArtemisUnitConversion constructor allocates 64 bytes with
 * @new and then runs UnitConversion_construct on that block. Names and units go in as ANSI
 * strings, and results come back as native strings or string lists.
 */
using System.Runtime.InteropServices;

/// <summary>
/// The entries of the native half, src/native/UnitConversion.cpp, built into libArtemisUOMNative.
/// </summary>
internal static unsafe class NativeMethods
{
    /// <summary>
    /// The name has no prefix or extension, so the runtime's library probing supplies the
    /// platform's usual file name forms.
    /// </summary>
    private const string Library = "ArtemisUOMNative";

    /// <summary>
    /// The @ escapes the C# keyword new, and EntryPoint binds it to the exported operator_new.
    /// </summary>
    [DllImport(Library, EntryPoint = "operator_new")]
    public static extern void* @new(ulong size);

    [DllImport(Library, EntryPoint = "operator_delete")]
    public static extern void delete(void* ptr, ulong size);

    [DllImport(Library)]
    public static extern void DeleteBuffer(void* ptr);

    [DllImport(Library)]
    public static extern void UnitConversion_construct(UnitConversion* uc);

    [DllImport(Library)]
    public static extern void UnitConversion_cleanup(UnitConversion* uc);

    [DllImport(Library)]
    public static extern void UnitConversion_setPhysicalType(UnitConversion* uc, sbyte* physicalType);

    [DllImport(Library)]
    public static extern sbyte* UnitConversion_getPhysicalTypeForUnit(UnitConversion* uc, sbyte* unit);

    /// <summary>
    /// A null result is turned into status 1 by GetListOfUnitsForPhysicalType.
    /// </summary>
    [DllImport(Library)]
    public static extern sbyte** UnitConversion_getListOfUnitsForPhysicalType(UnitConversion* uc, sbyte* physType);

    [DllImport(Library)]
    public static extern sbyte* UnitConversion_getProdFlowUnitFromYieldUnit(UnitConversion* uc, sbyte* prodYieldUnit, sbyte* feedFlowUnit);

    [DllImport(Library)]
    public static extern sbyte* UnitConversion_getProdYieldUnitFromFlowUnit(UnitConversion* uc, sbyte* prodFlowUnit, sbyte* feedFlowUnit);

    [DllImport(Library)]
    public static extern void __ExceptionPtrCopy(void* left, void* right);

    [DllImport(Library)]
    public static extern void __ExceptionPtrDestroy(void* left);
}
