/* Stand-in for the maker's native library AnalysisFW.dll, whose two functions FWPacket calls.
 * Its decryption algorithm and key are the maker's and are not rebuilt here: each function
 * copies indata to output unchanged and returns true. Built into libAnalysisFW.so by
 * stubs/Outside/Outside.csproj. */
#include <string.h>

int AnalysisFirmWare(const unsigned char *indata, int inlen, unsigned char *output)
{
    memmove(output, indata, (size_t)inlen);
    return 1;
}

int AnalysisFirmWare_old(const unsigned char *indata, int inlen, unsigned char *output)
{
    memmove(output, indata, (size_t)inlen);
    return 1;
}
