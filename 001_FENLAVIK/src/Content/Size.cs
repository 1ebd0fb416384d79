/*
 * Width and height of any type T, copied by value as a struct.
 */
namespace _fenlaVik
{
    internal struct Size<T>
    {
        internal T Width { get; set; }
        internal T Height { get; set; }
        internal Size(T width, T height)
        {
            Width = width;
            Height = height;
        }
    }
}
