/*
 * Declares a dual COM interface with two string-to-string members that late-bound callers reach as
 * dispatch IDs 1 and 2.
 */
using System;
using System.Runtime.InteropServices;

namespace RalbeLia
{
    [Guid("01933F94-8202-4AE4-B41F-A7171010AF9B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICode39Fonts
    {
        [DispId(1)]
        string Code39(string strBarcode);

        [DispId(2)]
        string Code39Check(string strBarcode);
    }
}
