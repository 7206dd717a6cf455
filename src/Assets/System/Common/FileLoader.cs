/*
 * A static facade that forwards each call to WWWLoader.sharedLoader. Callers queue files with
 * PrepareLoadFile or PrepareLoadFileByPath and trigger loading with StartLoad.
 */
namespace BeldeTo
{
    public static class FileLoader
    {
        public static void PrepareLoadFile(string FileName, LoadFinishEvent onLoadFinish)
        {
            WWWLoader.sharedLoader.PrepareLoadFile(FileName, onLoadFinish);
        }

        public static void PrepareLoadFileByPath(string FilePath, LoadFinishEvent onLoadFinish)
        {
            WWWLoader.sharedLoader.PrepareLoadFileByPath(FilePath, onLoadFinish);
        }

        /// <summary>
        /// This overload is chosen when the callback is a LoadBytesFinishEvent instead of a
        /// LoadFinishEvent.
        /// </summary>
        public static void PrepareLoadFile(string FileName, LoadBytesFinishEvent onLoadFinish)
        {
            WWWLoader.sharedLoader.PrepareLoadFile(FileName, onLoadFinish);
        }

        public static void StartLoad(NormalEvent AllLoadFinish)
        {
            WWWLoader.sharedLoader.StartLoad(AllLoadFinish);
        }

        public static void StartLoad()
        {
            WWWLoader.sharedLoader.StartLoad();
        }
    }
}
