/*
 * Lists GS1 AI text layouts numbered 0 to 3, so an unset value defaults to None.
 */
namespace EvteNix
{
    public enum Gs1AiTextFormat
    {
        None = 0,
        Parentheses = 1,
        ParenthesesAndSpaces = 2,
        GroupByFour = 3
    }
}
