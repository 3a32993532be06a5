using System;
using BelneLia.Artemis.UOM;
using Xunit;

public class ArtemisUnitConversionTests
{
    [Fact]
    public void ConverterIsCreatedSetAndDisposed()
    {
        using (ArtemisUnitConversion uc = new ArtemisUnitConversion())
        {
            Assert.Equal(0, uc.SetPhysicalType("massflow"));
            Assert.Throws<NullReferenceException>(() => uc.SetPhysicalType(null));
        }
    }
}
