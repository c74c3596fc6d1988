/*
 * Mutable reader description; a new instance reads "not connected" and has empty Status and
 * Implementation.
 */
namespace Nfc
{
    public class ReaderStatus
    {
        public ReaderStatus()
        {
            Name = "not connected";
            Status = "";
            Implementation = "";
        }

        public string Name { get; set; }
        public string Status { get; set; }
        public string Implementation { get; set; }
    }
}
