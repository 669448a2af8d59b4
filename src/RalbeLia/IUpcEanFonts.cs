/*
 * Declares a dual COM interface of five string-to-string members, dispatched by IDs 1 to 5.
 */
using System;
using System.Runtime.InteropServices;

namespace RalbeLia
{
    [Guid("01F648E1-927F-45D8-B9FC-C61920F822EB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUpcEanFonts
    {
        [DispId(1)]
        string UPCA(string strBarcode);

        [DispId(2)]
        string UPCE(string strBarcode);

        [DispId(3)]
        string EAN13(string strBarcode);

        [DispId(4)]
        string EAN8(string strBarcode);

        /// <summary>
        /// Mod10 also appears on the other interfaces with a different DispId on each.
        /// </summary>
        [DispId(5)]
        string Mod10(string strBarcode);
    }
}
