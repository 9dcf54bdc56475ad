// Stand-in for the Teigha DWG SDK (namespace Teigha.Runtime): only what the project calls.
using System;

namespace Teigha.Runtime
{
    public abstract class StreamBuf : IDisposable
    {
        public virtual void Dispose() { }
    }

    public class FileStreamBuf : StreamBuf
    {
        public FileStreamBuf(string fileName) { FileName = fileName; }
        public string FileName { get; private set; }
    }
}
