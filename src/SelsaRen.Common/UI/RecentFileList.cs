using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SelsaRen.Common.UI
{
    /// <summary>A recently used file.</summary>
    [Serializable]
    public class RecentFile
    {
        /// <summary>Gets or sets the path of the file.</summary>
        public string FilePath { get; set; }

        /// <summary>Gets or sets whether the file is pinned, i.e. kept at the top of the list.</summary>
        public bool Pinned { get; set; }
    }

    /// <summary>
    /// The recently used files, the most recent first. It is saved with the options by <c>XmlSerializer</c>
    /// (as a collection of <see cref="RecentFile"/>).
    /// </summary>
    [Serializable]
    public class RecentFileList : IEnumerable<RecentFile>
    {
        private readonly List<RecentFile> m_files = new List<RecentFile>();

        /// <summary>Gets the number of files.</summary>
        public int Count
        {
            get { return m_files.Count; }
        }

        /// <summary>Gets the file at the given position (0 = the most recent).</summary>
        public RecentFile this[int index]
        {
            get { return m_files[index]; }
        }

        /// <summary>Puts a file at the top of the list; a file already in the list moves there and stays pinned or not.</summary>
        public void Add(string filePath)
        {
            var file = Find(filePath) ?? new RecentFile { FilePath = filePath };
            m_files.Remove(file);
            m_files.Insert(0, file);
        }

        /// <summary>Adds a file at the end of the list (as the list is read back); a file already in the list is left.</summary>
        public void Add(RecentFile file)
        {
            if (file != null && Find(file.FilePath) == null)
            {
                m_files.Add(file);
            }
        }

        /// <summary>Removes a file from the list, if it is there.</summary>
        public void Remove(string filePath)
        {
            m_files.Remove(Find(filePath));
        }

        /// <summary>Gets the files, the pinned ones first, otherwise in the order of the list.</summary>
        public RecentFile[] GetArraySortedByPin()
        {
            return m_files.Where(x => x.Pinned).Concat(m_files.Where(x => !x.Pinned)).ToArray();
        }

        /// <inheritdoc/>
        public IEnumerator<RecentFile> GetEnumerator()
        {
            return m_files.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private RecentFile Find(string filePath)
        {
            return m_files.FirstOrDefault(x => string.Equals(x.FilePath, filePath, StringComparison.OrdinalIgnoreCase));
        }
    }
}
