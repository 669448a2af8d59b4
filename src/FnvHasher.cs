/// <summary>
/// Hashes a string with 32-bit FNV-1a over its UTF-16 chars; null gives 0, and empty gives the
/// offset basis.
/// </summary>
internal sealed class FnvHasher
{
    internal static uint ComputeHash(string text)
    {
        uint hash = 0;
        if (text != null)
        {
            hash = 2166136261u;
            for (int i = 0; i < text.Length; i++)
                hash = (text[i] ^ hash) * 16777619u;
        }

        return hash;
    }
}
