/*
 * Declares the COM contract for Code 128 and GS1-128 string conversions, where each member takes
 * text and returns a string. Because the interface is dual, COM clients can call members
 * late-bound through IDispatch using the DispIds or early-bound through the vtable.
 */
using System;
using System.Runtime.InteropServices;

using EvteNix;

namespace CRUFLRalbeLia
{
    [Guid("00B6E9B3-B081-4D52-BEE3-AB770BA705E5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICode128Fonts
    {
        [DispId(1)]
        string Code128Auto(string strBarcode);
        [DispId(2)]
        string Code128A(string strBarcode);
        [DispId(3)]
        string Code128B(string strBarcode);
        [DispId(4)]
        string Code128C(string strBarcode);
        [DispId(5)]
        string GS1128(string str);
        [DispId(6)]
        string GS1128FormatText(string strBarcode);
        [DispId(7)]
        string GS1128FormatText2(string strBarcode);
        [DispId(8)]
        string GS1128FormatText3(string strBarcode);
        [DispId(9)]
        string GS1128FormatText4(string strBarcode);
        /// <summary>
        /// This is the only member with two arguments, and the second is a caller-supplied format
        /// string.
        /// </summary>
        [DispId(10)]
        string GS1128FormatTextCustom(string strBarcode, string stringFormat);
        [DispId(11)]
        string Mod10(string strBarcode);
        bool UFPrefixFunctions { get; }
    }
}
