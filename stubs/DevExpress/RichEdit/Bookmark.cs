// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// Named range of a document
    /// </summary>
    public class Bookmark
    {
        internal Bookmark(string name, DocumentRange range)
        {
            Name = name;
            Range = range;
        }

        /// <summary>
        /// Bookmark name
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Bookmarked range
        /// </summary>
        public DocumentRange Range { get; }
    }

    /// <summary>
    /// Bookmarks of a document
    /// </summary>
    public class BookmarkCollection : IEnumerable<Bookmark>
    {
        private readonly List<Bookmark> m_bookmarks = new List<Bookmark>();

        /// <summary>
        /// Number of bookmarks
        /// </summary>
        public int Count
        {
            get { return m_bookmarks.Count; }
        }

        /// <summary>
        /// Bookmark at an index
        /// </summary>
        public Bookmark this[int index]
        {
            get { return m_bookmarks[index]; }
        }

        /// <summary>
        /// Bookmarks a range; a bookmark of the same name moves to it
        /// </summary>
        public Bookmark Create(DocumentRange range, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A bookmark needs a name.", nameof(name));
            }

            m_bookmarks.RemoveAll(bookmark => string.Equals(bookmark.Name, name, StringComparison.OrdinalIgnoreCase));
            var bookmark = new Bookmark(name, range);
            m_bookmarks.Add(bookmark);
            return bookmark;
        }

        /// <inheritdoc />
        public IEnumerator<Bookmark> GetEnumerator()
        {
            return m_bookmarks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
