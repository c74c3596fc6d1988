/*
 * Wraps another TextWriter and forwards characters, strings and flushes to it, reporting the inner
 * writer's encoding as its own.
 */
using System.IO;
using System.Text;

namespace CytaZa
{
    /// <summary>Writes script and library files, with "\n" line ends on every platform.</summary>
    public class ScriptWriter : TextWriter
    {
        private readonly TextWriter inner;

        public override Encoding Encoding { get { return inner.Encoding; } }

        public ScriptWriter(TextWriter inner)
        {
            this.inner = inner;
            // Only this wrapper's NewLine is set, so the "\n" ending applies to WriteLine calls
            // made on the wrapper, whatever the inner writer's NewLine is.
            NewLine = "\n";
        }

        public override void Write(char value)
        {
            inner.Write(value);
        }

        /// <summary>
        /// Forwarding whole strings passes each one in a single call instead of through the base
        /// class's per-character path.
        /// </summary>
        public override void Write(string value)
        {
            inner.Write(value);
        }

        public override void Flush()
        {
            inner.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the wrapper disposes the inner writer too, so the inner writer is closed
            // once the wrapper is.
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
