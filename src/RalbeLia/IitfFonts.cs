/*
 * Declares a dual COM interface of three string-to-string members, reached through the vtable or
 * by DispId 1 to 3.
 */
using System;
using System.Runtime.InteropServices;

namespace RalbeLia
{
    [Guid("01754239-20F4-4BAE-86B2-81FA308B82FE")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IitfFonts
    {
        [DispId(1)]
        string ITF(string strBarcode);

        [DispId(2)]
        string ITFCheck(string strBarcode);

        [DispId(3)]
        string Mod10(string strBarcode);
    }
}
