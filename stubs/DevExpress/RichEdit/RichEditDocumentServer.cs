// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
using System;
using System.IO;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    /// <summary>
    /// Non-visual word processor holding one <see cref="API.Native.Document"/>
    /// </summary>
    public class RichEditDocumentServer : IDisposable
    {
        private Document m_document = new Document();

        /// <summary>
        /// The document being edited
        /// </summary>
        public Document Document
        {
            get { return m_document; }
        }

        /// <summary>
        /// Replaces the document by a Word 2007+ file (recognised by content, so the .doc files written here load too)
        /// </summary>
        /// <param name="fileName">Path of the file</param>
        public void LoadDocument(string fileName)
        {
            var start = new byte[2];
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Read(start, 0, start.Length);
            }

            if (start[0] != (byte)'P' || start[1] != (byte)'K')
            {
                throw new NotImplementedException("This stand-in loads Word 2007+ (.docx) documents only: " + fileName);
            }

            m_document = DocxFormat.Load(fileName);
        }

        /// <summary>
        /// Writes the document as PDF
        /// </summary>
        /// <param name="fileName">Path of the PDF file</param>
        public void ExportToPdf(string fileName)
        {
            PdfWriter.Save(m_document, fileName);
        }

        /// <summary>
        /// Releases the document
        /// </summary>
        public void Dispose()
        {
        }
    }
}
