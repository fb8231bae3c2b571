// Stand-in for XNA's Microsoft.Xna.Framework.Storage (the console's storage device), which MonoGame
// lacks. It does the real work on this machine: one device, chosen at once, and one folder per
// container under the user's data folder (or under StorageDevice.RootDirectory, which the
// SELNERO_SAVE_DIR environment variable or a test may point elsewhere).
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    internal sealed class CompletedResult : IAsyncResult
    {
        public CompletedResult(object state, object value) { AsyncState = state; Value = value; }
        public object Value { get; }
        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
        public bool CompletedSynchronously => true;
        public bool IsCompleted => true;
    }

    public sealed class StorageDevice
    {
        public static string RootDirectory { get; set; } =
            Environment.GetEnvironmentVariable("SELNERO_SAVE_DIR") is string dir && dir.Length > 0
                ? dir
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                    Environment.SpecialFolderOption.Create), "selnero");

        public bool IsConnected => true;

        /// <summary>
        /// Completes at once with a new device and calls the callback before returning, where XNA
        /// can show the player a device selector.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = new CompletedResult(state, new StorageDevice());
            callback?.Invoke(result);
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result) =>
            (StorageDevice)((CompletedResult)result).Value;

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(RootDirectory, displayName);
            Directory.CreateDirectory(folder);
            IAsyncResult result = new CompletedResult(state, new StorageContainer(folder));
            callback?.Invoke(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result) =>
            (StorageContainer)((CompletedResult)result).Value;
    }

    public sealed class StorageContainer : IDisposable
    {
        private readonly string folder;

        internal StorageContainer(string folder) { this.folder = folder; }

        public bool FileExists(string file) => File.Exists(Path.Combine(folder, file));

        public Stream OpenFile(string file, FileMode fileMode) => File.Open(Path.Combine(folder, file), fileMode);

        public Stream CreateFile(string file) => File.Create(Path.Combine(folder, file));

        /// <summary>
        /// This stub does nothing here, and writes reach disk as each file stream is closed. XNA
        /// commits a container's changes on Dispose.
        /// </summary>
        public void Dispose() { }
    }
}
