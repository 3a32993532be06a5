// The native half of ArtemisUOM: the UnitConversion class and the extern "C" entries that
// NativeMethods imports.
#include <cstddef>
#include <exception>
#include <new>
#include <string>

class UnitConversion
{
public:
    void setPhysicalType(const char* physicalType) { m_physicalType = physicalType; }

private:
    std::string m_physicalType;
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

void __ExceptionPtrCopy(void* left, void* right)
{
    new (left) std::exception_ptr(*static_cast<std::exception_ptr*>(right));
}

void __ExceptionPtrDestroy(void* left) { static_cast<std::exception_ptr*>(left)->~exception_ptr(); }

}
