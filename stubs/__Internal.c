/* Stand-in for the MorningTec SDK's native plug-in (DllImport "__Internal"): each function prints
   its call and does nothing more; it never answers by itself. */
#include <stdio.h>

#define CALL(name) void name(void) { puts(#name "()"); fflush(stdout); }

CALL(_PlatformInit)
CALL(_Show)
CALL(_Logout)
CALL(_SetFloatButtonVisable)
