/*
 * Callback signature that receives a single ScriptLibrary and returns nothing.
 */
namespace CytaZa
{
    public delegate void LibraryDelegate(ScriptLibrary library);
}
