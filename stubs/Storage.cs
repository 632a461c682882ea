// Stand-in for the part of XNA's Microsoft.Xna.Framework.Storage (not in MonoGame) that the
// EasyStorage stand-in uses: a container is a folder of files on disk.
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        readonly string folder;

        public StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(Path.Combine(folder, containerName, fileName));
        }

        public Stream OpenFile(string containerName, string fileName, FileMode mode)
        {
            if (mode != FileMode.Open)
                Directory.CreateDirectory(Path.Combine(folder, containerName));
            return File.Open(Path.Combine(folder, containerName, fileName), mode);
        }
    }
}
