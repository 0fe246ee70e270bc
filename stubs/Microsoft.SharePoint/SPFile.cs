// Stand-in for SharePoint's folders and files (SPFolder, SPFileCollection, SPFile): SharePoint can't be had here.
// A library's root folder keeps each file's content in the file's item.
namespace Microsoft.SharePoint
{
    using System.IO;

    /// <summary>
    /// The folders of a site: a library's root folder, by the library's address
    /// </summary>
    public class SPFolderCollection
    {
        private readonly SPWeb web;

        internal SPFolderCollection(SPWeb web)
        {
            this.web = web;
        }

        public SPFolder this[string url]
        {
            get { return new SPFolder(this.web.GetList(url)); }
        }
    }

    /// <summary>
    /// The root folder of a library
    /// </summary>
    public class SPFolder
    {
        internal SPFolder(SPList library)
        {
            this.Files = new SPFileCollection(library);
        }

        public SPFileCollection Files { get; private set; }

        /// <summary>
        /// Saves the folder's properties; the stand-in keeps none
        /// </summary>
        public void Update()
        {
        }
    }

    /// <summary>
    /// The files of a folder
    /// </summary>
    public class SPFileCollection
    {
        private readonly SPList library;

        internal SPFileCollection(SPList library)
        {
            this.library = library;
        }

        /// <summary>
        /// Stores a file and its item in the library
        /// </summary>
        public SPFile Add(string urlOfFile, Stream file, bool overwrite)
        {
            SPListItem item = this.library.FindFile(urlOfFile);
            if (item != null && !overwrite)
            {
                throw new IOException("The library holds a file named " + urlOfFile + " already");
            }

            if (item == null)
            {
                item = this.library.AddItem();
                item.FileName = urlOfFile;
                item.Update();
            }

            MemoryStream content = new MemoryStream();
            file.CopyTo(content);
            item.Content = content.ToArray();
            return new SPFile(item);
        }
    }

    /// <summary>
    /// A file of a library
    /// </summary>
    public class SPFile
    {
        internal SPFile(SPListItem item)
        {
            this.ListItemAllFields = item;
        }

        public SPListItem ListItemAllFields { get; private set; }

        public Stream OpenBinaryStream()
        {
            return new MemoryStream(this.ListItemAllFields.Content, false);
        }
    }
}
