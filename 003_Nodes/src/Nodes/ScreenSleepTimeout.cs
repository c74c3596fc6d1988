/*
 * Two options: SystemDefault (value 0, the default) and NeverSleep (value 1).
 */
namespace CytaZa
{
    public enum ScreenSleepTimeout
    {
        SystemDefault,
        NeverSleep
    }
}
