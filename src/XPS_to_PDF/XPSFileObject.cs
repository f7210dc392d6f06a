/*
 * One row of the file list: an XPS or OXPS file with its page count. XPSFileObjectList sets Index
 * when it renumbers, and AddDirectoryToList sets ParentSubPath to the file's sub-folder below the
 * folder that was added.
 */
namespace XPS_to_PDF
{
    public class XPSFileObject
    {
        private readonly string filePath;
        private readonly int pageCount;
        private int index;
        private string parentSubPath;

        public XPSFileObject(string filePath, int pageCount)
        {
            this.filePath = filePath;
            this.pageCount = pageCount;
        }

        public string FilePath
        {
            get { return filePath; }
        }
        public int PageCount
        {
            get { return pageCount; }
        }
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        public string ParentSubPath
        {
            get { return parentSubPath; }
            set { parentSubPath = value; }
        }
    }
}
