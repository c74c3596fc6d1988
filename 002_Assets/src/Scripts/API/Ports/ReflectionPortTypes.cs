/*
 * Three member kinds, Field, Property and Method; Field is the zero default.
 */
namespace CytaZa
{
    public enum ReflectionPortTypes
    {
        Field, Property, Method,
    }
}
