/*
 * Callback signatures: one receives each newly queued record, the other takes no arguments.
 */
namespace Nfc
{
    public delegate void NewTagScanned(NfcRecord record);

    public delegate void NfcCallback();
}
