// The native half of ArtemisUOM: the UnitConversion class and the extern "C" entries that
// NativeMethods imports.
#include <cstddef>
#include <cstring>
#include <exception>
#include <new>
#include <string>
#include <vector>

namespace {

struct Unit
{
    const char* name;
    const char* physicalType;
};

// A flow unit is quantity/time; a yield unit is product quantity/feed quantity.
const Unit units[] = {
    {"KG", "MASS"}, {"T", "MASS"}, {"M3", "VOLUME"}, {"BBL", "VOLUME"}, {"H", "TIME"}, {"D", "TIME"},
    {"KG/H", "MASSFLOW"}, {"KG/D", "MASSFLOW"}, {"T/H", "MASSFLOW"}, {"T/D", "MASSFLOW"},
    {"M3/H", "VOLUMEFLOW"}, {"M3/D", "VOLUMEFLOW"}, {"BBL/H", "VOLUMEFLOW"}, {"BBL/D", "VOLUMEFLOW"},
    {"KG/KG", "MASSYIELD"}, {"KG/T", "MASSYIELD"}, {"T/KG", "MASSYIELD"}, {"T/T", "MASSYIELD"},
    {"M3/M3", "VOLUMEYIELD"}, {"M3/BBL", "VOLUMEYIELD"}, {"BBL/M3", "VOLUMEYIELD"}, {"BBL/BBL", "VOLUMEYIELD"},
};

// The table's unit of that name, if its physical type ends with kind ("" for any type)
const Unit* findUnit(const std::string& name, const char* kind = "")
{
    for (const Unit& unit : units) {
        std::size_t typeLength = std::strlen(unit.physicalType), kindLength = std::strlen(kind);
        if (name == unit.name && typeLength >= kindLength
            && std::strcmp(unit.physicalType + typeLength - kindLength, kind) == 0)
            return &unit;
    }
    return nullptr;
}

// The part of a flow or yield unit's name before (0) or after (1) its '/'
std::string part(const Unit* unit, int index)
{
    std::string name = unit->name;
    std::size_t slash = name.find('/');
    return index == 0 ? name.substr(0, slash) : name.substr(slash + 1);
}

const char* nameOf(const Unit* unit) { return unit ? unit->name : nullptr; }

}

class UnitConversion
{
public:
    void setPhysicalType(const char* physicalType) { m_physicalType = physicalType; }

    const char* getPhysicalTypeForUnit(const char* unit) const
    {
        const Unit* found = findUnit(unit);
        return found ? found->physicalType : nullptr;
    }

    // A null-terminated list held until the next call, or null when no unit has that type
    const char** getListOfUnitsForPhysicalType(const char* physicalType)
    {
        m_units.clear();
        for (const Unit& unit : units)
            if (std::strcmp(unit.physicalType, physicalType) == 0)
                m_units.push_back(unit.name);
        if (m_units.empty())
            return nullptr;
        m_units.push_back(nullptr);
        return m_units.data();
    }

    // P/F with F/t gives P/t
    const char* getProdFlowUnitFromYieldUnit(const char* prodYieldUnit, const char* feedFlowUnit) const
    {
        const Unit* yield = findUnit(prodYieldUnit, "YIELD");
        const Unit* feedFlow = findUnit(feedFlowUnit, "FLOW");
        if (!yield || !feedFlow || part(yield, 1) != part(feedFlow, 0))
            return nullptr;
        return nameOf(findUnit(part(yield, 0) + "/" + part(feedFlow, 1), "FLOW"));
    }

    // P/t with F/t gives P/F
    const char* getProdYieldUnitFromFlowUnit(const char* prodFlowUnit, const char* feedFlowUnit) const
    {
        const Unit* prodFlow = findUnit(prodFlowUnit, "FLOW");
        const Unit* feedFlow = findUnit(feedFlowUnit, "FLOW");
        if (!prodFlow || !feedFlow || part(prodFlow, 1) != part(feedFlow, 1))
            return nullptr;
        return nameOf(findUnit(part(prodFlow, 0) + "/" + part(feedFlow, 0), "YIELD"));
    }

private:
    std::string m_physicalType;
    std::vector<const char*> m_units;
};

// The C# side allocates and frees 64 bytes for the converter, and 16 for an exception_ptr.
static_assert(sizeof(UnitConversion) <= 64, "UnitConversion must fit the 64 bytes of the C# side");
static_assert(sizeof(std::exception_ptr) <= 16, "exception_ptr must fit the 16 bytes of the C# side");

extern "C" {

void* operator_new(std::size_t size) { return ::operator new(size); }

void operator_delete(void* ptr, std::size_t size) { ::operator delete(ptr, size); }

void DeleteBuffer(void* ptr) { delete[] static_cast<char*>(ptr); }

void UnitConversion_construct(UnitConversion* uc) { new (uc) UnitConversion(); }

void UnitConversion_cleanup(UnitConversion* uc) { uc->~UnitConversion(); }

void UnitConversion_setPhysicalType(UnitConversion* uc, const char* physicalType)
{
    uc->setPhysicalType(physicalType);
}

const char* UnitConversion_getPhysicalTypeForUnit(UnitConversion* uc, const char* unit)
{
    return uc->getPhysicalTypeForUnit(unit);
}

const char** UnitConversion_getListOfUnitsForPhysicalType(UnitConversion* uc, const char* physicalType)
{
    return uc->getListOfUnitsForPhysicalType(physicalType);
}

const char* UnitConversion_getProdFlowUnitFromYieldUnit(UnitConversion* uc, const char* prodYieldUnit,
                                                        const char* feedFlowUnit)
{
    return uc->getProdFlowUnitFromYieldUnit(prodYieldUnit, feedFlowUnit);
}

const char* UnitConversion_getProdYieldUnitFromFlowUnit(UnitConversion* uc, const char* prodFlowUnit,
                                                        const char* feedFlowUnit)
{
    return uc->getProdYieldUnitFromFlowUnit(prodFlowUnit, feedFlowUnit);
}

void __ExceptionPtrCopy(void* left, void* right)
{
    new (left) std::exception_ptr(*static_cast<std::exception_ptr*>(right));
}

void __ExceptionPtrDestroy(void* left) { static_cast<std::exception_ptr*>(left)->~exception_ptr(); }

}
