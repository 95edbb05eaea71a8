using System.IO;

namespace BradeBex.General
{
    /// <summary>
    /// Reads a file that another program may still be writing. Reader owns the stream, so
    /// disposing Reader is enough.
    /// </summary>
    public class SafeFileReader
    {
        private StreamReader _reader;

        public SafeFileReader(string path)
        {
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            _reader = new StreamReader(stream);
        }

        public StreamReader Reader
        {
            get { return _reader; }
        }
    }
}
