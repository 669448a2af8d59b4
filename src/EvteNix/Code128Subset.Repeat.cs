/*
 * Numbers the four Code 128 character subsets from 0 through 3.
 */
namespace EvteNix
{
    // Code 128 character subsets
    internal enum Code128Subset
    {
        SubsetA = 0,
        SubsetB = 1,
        SubsetC = 2,
        SubsetD = 3,
    }
}
