namespace BelneLia.Artemis.UOM
{
    /// <summary>
    /// Unit conversion services: physical types, unit lists, and product flow and yield units
    /// </summary>
    public interface IUnitConversion
    {
        int SetPhysicalType(System.String physicalType);
        int GetListOfUnits(System.String currUnit, ref System.String[] units);
        int GetListOfUnitsForPhysicalType(System.String physType, ref System.String[] units);
        int GetPhysicalTypeForUnit(System.String unit, ref System.String ptype);
        int GetProdFlowUnitFromYieldUnit(System.String prodYieldUnit, System.String feedFlowUnit, ref System.String prodFlowUnit);
        int GetProdYieldUnitFromFlowUnit(System.String prodFlowUnit, System.String feedFlowUnit, ref System.String prodYieldUnit);
    }
}
