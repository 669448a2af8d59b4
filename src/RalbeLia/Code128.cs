/*
 * Declares two internal enums whose zero members, Auto and None, are their defaults.
 */
namespace RalbeLia
{
    internal enum Code128Subset
    {
        Auto = 0,
        SubsetA = 1,
        SubsetB = 2,
        SubsetC = 3
    }

    internal enum Gs1AiTextFormat
    {
        None = 0,
        Parentheses = 1,
        ParenthesesAndSpaces = 2,
        GroupByFour = 3
    }
}
