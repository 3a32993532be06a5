/*
 * Checks the converter's 0 and 1 statuses, and checks that a failing call leaves its ref argument
 * as it was. Lower-case input comes back upper-case.
 */
using System;
using BelneLia.Artemis.UOM;
using Xunit;

public class ArtemisUnitConversionTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own converter, which
    /// Dispose releases afterwards.
    /// </summary>
    private readonly ArtemisUnitConversion uc = new ArtemisUnitConversion();

    public void Dispose() => uc.Dispose();

    [Fact]
    public void ConverterIsCreatedSetAndDisposed()
    {
        using (ArtemisUnitConversion converter = new ArtemisUnitConversion())
        {
            Assert.Equal(0, converter.SetPhysicalType("massflow"));
            // A null name throws instead of returning status 1.
            Assert.Throws<NullReferenceException>(() => converter.SetPhysicalType(null));
            // A second Dispose must be harmless, because the using block disposes the converter
            // once more.
            converter.Dispose();  // disposed again by using
        }
    }

    [Fact]
    public void PhysicalTypeForUnit()
    {
        string ptype = "unchanged";
        Assert.Equal(0, uc.GetPhysicalTypeForUnit("bbl/d", ref ptype));
        Assert.Equal("VOLUMEFLOW", ptype);
        Assert.Equal(1, uc.GetPhysicalTypeForUnit("LB", ref ptype));
        // The failed call kept the value from the earlier successful one.
        Assert.Equal("VOLUMEFLOW", ptype);
    }

    [Fact]
    public void UnitsForPhysicalType()
    {
        string[] units = null;
        // A lower-case type name works, since it is upper-cased before the native call.
        Assert.Equal(0, uc.GetListOfUnitsForPhysicalType("volume", ref units));
        Assert.Equal(new[] { "M3", "BBL" }, units);
        Assert.Equal(1, uc.GetListOfUnitsForPhysicalType("LENGTH", ref units));
        Assert.Equal(new[] { "M3", "BBL" }, units);
    }

    [Fact]
    public void UnitsLikeAUnit()
    {
        string[] units = null;
        Assert.Equal(0, uc.GetListOfUnits("t/kg", ref units));
        // Every unit of the given unit's physical type is listed upper-case.
        Assert.Equal(new[] { "KG/KG", "KG/T", "T/KG", "T/T" }, units);
        Assert.Equal(1, uc.GetListOfUnits("LB", ref units));
        Assert.Equal(new[] { "KG/KG", "KG/T", "T/KG", "T/T" }, units);
    }

    [Theory]
    [InlineData("kg/t", "t/d", "KG/D")]
    [InlineData("KG/T", "KG/H", null)]   // feed quantity is not the yield's feed quantity
    [InlineData("KG/KG", "KG/T", null)]  // feed given as a yield, not a flow
    [InlineData("KG", "KG/H", null)]     // a quantity given for the yield
    public void ProdFlowUnitFromYieldUnit(string prodYieldUnit, string feedFlowUnit, string expected)
    {
        string prodFlowUnit = "unchanged";
        // A null expected value means status 1, with the sentinel string untouched.
        Assert.Equal(expected == null ? 1 : 0, uc.GetProdFlowUnitFromYieldUnit(prodYieldUnit, feedFlowUnit, ref prodFlowUnit));
        Assert.Equal(expected ?? "unchanged", prodFlowUnit);
    }

    [Theory]
    [InlineData("kg/d", "t/d", "KG/T")]
    [InlineData("KG/H", "T/D", null)]  // other times
    [InlineData("KG/D", "M3/D", null)] // no such yield in the table
    [InlineData("KG/T", "T/T", null)]  // yields given for the flows
    public void ProdYieldUnitFromFlowUnit(string prodFlowUnit, string feedFlowUnit, string expected)
    {
        string prodYieldUnit = "unchanged";
        // For example, KG/D over a T/D feed gives KG/T, as the shared day cancels.
        Assert.Equal(expected == null ? 1 : 0, uc.GetProdYieldUnitFromFlowUnit(prodFlowUnit, feedFlowUnit, ref prodYieldUnit));
        Assert.Equal(expected ?? "unchanged", prodYieldUnit);
    }
}
