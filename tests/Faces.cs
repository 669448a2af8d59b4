using System;

namespace RalbeLia.Tests
{
    /// <summary>
    /// Creates a *Fonts class of either face by its full name and binds late to it, as Crystal
    /// Reports and COM clients do.
    /// </summary>
    static class Faces
    {
        public static dynamic Create(string face, string className)
        {
            return Activator.CreateInstance(typeof(Code128Fonts).Assembly.GetType(face + "." + className, true));
        }
    }
}
