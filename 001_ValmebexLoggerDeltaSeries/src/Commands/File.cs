/*
 * Concrete FileBase for a given path whose GetFileContents returns the privately held Contents
 * array.
 */
namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class File : FileBase
    {
        private byte[] Contents { get; set; }
        public File(string filePath, string sendPrefix, string receivePrefix) : base(filePath, sendPrefix, receivePrefix) { }

        public override byte[] GetFileContents() { return Contents; }
    }
}
