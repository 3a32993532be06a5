using System;
using BelneLia.Artemis.UOM;

/// <summary>
/// With one converter: the physical type and units of each argument, the product flow unit from a
/// product yield unit and a feed flow unit, and the yield unit computed back from that flow.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 2) {
            Console.WriteLine("usage: dotnet run --project example -- YIELD_UNIT FEED_FLOW_UNIT");
            return 1;
        }
        using (ArtemisUnitConversion uc = new ArtemisUnitConversion()) {
            foreach (string unit in args) {
                string ptype = null;
                string[] units = null;
                Console.WriteLine(unit + ": physical type " + Show(uc.GetPhysicalTypeForUnit(unit, ref ptype), ptype));
                Console.WriteLine(unit + ": units " + Show(uc.GetListOfUnits(unit, ref units), units == null ? null : string.Join(" ", units)));
            }
            string prodFlowUnit = null, prodYieldUnit = null;
            int status = uc.GetProdFlowUnitFromYieldUnit(args[0], args[1], ref prodFlowUnit);
            Console.WriteLine("product flow unit: " + Show(status, prodFlowUnit));
            if (status == 0)
                Console.WriteLine("product yield unit back: " + Show(uc.GetProdYieldUnitFromFlowUnit(prodFlowUnit, args[1], ref prodYieldUnit), prodYieldUnit));
        }
        return 0;
    }

    private static string Show(int status, string value)
    {
        return status == 0 ? value : "status 1";
    }
}
