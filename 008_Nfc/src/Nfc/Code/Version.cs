/*
 * Tag protocol versions; V2 and V3 decode alike, and unknown does not decode.
 */
namespace Nfc
{
    public enum Version : int
    {
        VERSION_UNKNOWN = 0,
        VERSION_V1 = 1,
        VERSION_V2 = 2,
        VERSION_V3 = 3,
    }
}
