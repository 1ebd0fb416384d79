/* Plain stand-in for Windows' kernel32.dll, built by ConverterTools.csproj where the OS is not Windows: only
 * LoadLibrary, which _fenlaVik.ConverterToolsWrapper calls to load ConverterTools.dll from beside fenlaVik.dll. */
#include <dlfcn.h>

void *LoadLibrary(const char *FileName)
{
    return dlopen(FileName, RTLD_NOW);
}
