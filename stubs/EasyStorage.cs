// Stand-in for the EasyStorage library (not served by any package registry): a save device that
// reads and writes real files in one folder. With no device selector here, PromptForDevice picks
// that folder and the component's next Update raises DeviceSelected. The folder is
// %LOCALAPPDATA%/EasyStorage unless the EASYSTORAGE_ROOT environment variable names another.
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace EasyStorage
{
    public enum Language
    {
        English,
    }

    public enum SaveDeviceEventResponse
    {
        Nothing,
        Force,
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public delegate void FileAction(Stream stream);

    public static class EasyStorageSettings
    {
        // One folder serves every language, so there is nothing to set up.
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }
        bool FileExists(string containerName, string fileName);
        void Load(string containerName, string fileName, FileAction loadAction);
        void SaveAsync(string containerName, string fileName, FileAction saveAction);
    }

    public abstract class SaveDevice : IAsyncSaveDevice, IGameComponent, IUpdateable
    {
        StorageContainer root;
        bool selectionPending;

        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        public bool IsReady { get { return root != null; } }

        public static string RootFolder
        {
            get
            {
                return Environment.GetEnvironmentVariable("EASYSTORAGE_ROOT") ??
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "EasyStorage");
            }
        }

        public void PromptForDevice()
        {
            selectionPending = true;
        }

        public bool FileExists(string containerName, string fileName)
        {
            return root != null && root.FileExists(containerName, fileName);
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (Stream stream = root.OpenFile(containerName, fileName, FileMode.Open))
                loadAction(stream);
        }

        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            // This saves on the calling thread before returning. EasyStorage's SaveAsync instead
            // does the work in the background.
            using (Stream stream = root.OpenFile(containerName, fileName, FileMode.Create))
                saveAction(stream);
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// This stub raises only DeviceSelected. DeviceSelectorCanceled and DeviceDisconnected are
        /// never raised here, while EasyStorage raises them when the selector is cancelled or the
        /// device goes away.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (!selectionPending)
                return;
            selectionPending = false;
            root = new StorageContainer(RootFolder);
            if (DeviceSelected != null)
                DeviceSelected(this, EventArgs.Empty);
        }

        public bool Enabled { get { return true; } }
        public int UpdateOrder { get { return 0; } }
        public event EventHandler<EventArgs> EnabledChanged { add { } remove { } }
        public event EventHandler<EventArgs> UpdateOrderChanged { add { } remove { } }
    }

    public class SharedSaveDevice : SaveDevice
    {
    }
}
