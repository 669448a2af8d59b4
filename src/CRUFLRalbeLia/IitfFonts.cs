/*
 * Declares a dual COM interface of two string conversions with DispIds 1 and 2, plus a read-only
 * flag.
 */
using System;
using System.Runtime.InteropServices;

namespace CRUFLRalbeLia
{
    [Guid("00754239-20F4-4BAE-86B2-81FA308B82FE")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IitfFonts
    {
        [DispId(1)]
        string ITF(string strBarcode);
        [DispId(2)]
        string ITFCheck(string strBarcode);
        bool UFPrefixFunctions { get; }
    }
}
