// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the [retval] form of IUIAutomation2.IntNativeArrayToSafeArray that the first commit's span overload calls.

namespace Windows.Win32.UI.Accessibility;

internal partial struct IUIAutomation2
{
    internal unsafe global::Windows.Win32.System.Com.SAFEARRAY* IntNativeArrayToSafeArray(int* array, int arrayCount)
    {
        global::Windows.Win32.System.Com.SAFEARRAY* __retVal;
        this.IntNativeArrayToSafeArray(array, arrayCount, &__retVal).ThrowOnFailure();
        return __retVal;
    }
}
