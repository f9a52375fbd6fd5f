using System;
using System.IO;

namespace SelsaRen.Common.Misc
{
    /// <summary>
    /// Base of a product's project document: a file that <see cref="LoadFromFile"/> reads and
    /// <see cref="Save"/> writes. The derived project does the reading and writing itself in
    /// <see cref="DoLoad"/> and <see cref="DoSave"/> (filling its document with
    /// <see cref="FillProjectDocument"/> and reading it back with <see cref="ReadProjectDocument"/>);
    /// the base keeps the file name and the new/dirty state.
    /// </summary>
    public abstract class Project
    {
        private string m_fileName = string.Empty;

        /// <summary>Gets the extension of the project files, without the dot.</summary>
        public abstract string CurrentExt { get; }

        /// <summary>Gets the file-dialog filter of the project files.</summary>
        public abstract string Filter { get; }

        /// <summary>Gets or sets the project's file; empty while it was never saved.</summary>
        public string FileName
        {
            get { return m_fileName; }
            set { m_fileName = value ?? string.Empty; }
        }

        /// <summary>Gets or sets whether the project was neither loaded nor saved yet.</summary>
        public bool IsNew { get; set; } = true;

        /// <summary>Gets or sets whether the project has changes that are not saved.</summary>
        public bool IsDirty { get; set; }

        /// <summary>Writes the project's state into its document, before it is saved.</summary>
        public abstract void FillProjectDocument();

        /// <summary>Reads the project's state from its document, after it is loaded.</summary>
        /// <param name="firstTime"><c>true</c> when the document is read for the first time after loading.</param>
        /// <returns><c>true</c> if the document could be read.</returns>
        public abstract bool ReadProjectDocument(bool firstTime);

        /// <summary>Loads the project from a file.</summary>
        /// <returns><c>false</c> if the file does not exist or is no valid project; the project is then unchanged.</returns>
        public bool LoadFromFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !DoLoad(fileName))
            {
                return false;
            }

            FileName = Path.GetFullPath(fileName);
            IsNew = false;
            IsDirty = false;
            return true;
        }

        /// <summary>Saves the project to a file, which becomes the project's <see cref="FileName"/>.</summary>
        public void Save(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("The project file name is empty.", nameof(fileName));
            }

            DoSave(fileName);
            FileName = Path.GetFullPath(fileName);
            IsNew = false;
            IsDirty = false;
        }

        /// <summary>Reads the project from a file.</summary>
        /// <returns><c>true</c> if the project was read.</returns>
        protected abstract bool DoLoad(string fileName);

        /// <summary>Writes the project to a file.</summary>
        protected abstract void DoSave(string fileName);
    }
}
