using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Pump.UI.Classes
{
    /// <summary>
    /// Help button of a form: a "?" button in the top right corner of the form (and the caption's help button
    /// where the window system shows it) that opens the product's knowledge base in the browser, as F1 does.
    /// </summary>
    public class FormHelpButton
    {
        /// <summary>
        /// The address of the product's knowledge base.
        /// </summary>
        public const string KnowledgeBase = "https://www.vendor.example/sql-tools-pump-knowledge-base.aspx";

        private const int BUTTON_SIZE = 22;

        private readonly Form m_form;

        /// <summary>
        /// Initializes the help button of a form; the button is added when the form loads.
        /// </summary>
        /// <param name="form">The form.</param>
        public FormHelpButton(Form form)
        {
            m_form = form;
            m_form.HelpButton = true;
            m_form.HelpButtonClicked += (sender, args) =>
            {
                args.Cancel = true;
                ShowHelp();
            };
            m_form.HelpRequested += (sender, args) =>
            {
                args.Handled = true;
                ShowHelp();
            };
            m_form.Load += (sender, args) => AddButton();
        }

        /// <summary>
        /// Gets the button added to the form (null until the form loads).
        /// </summary>
        public SimpleButton Button { get; private set; }

        /// <summary>
        /// Gets or sets what opens a web page; by default the system's handler of the address (the browser).
        /// </summary>
        internal static Action<string> PageOpener { get; set; } = url => System.Diagnostics.Process.Start(url);

        /// <summary>
        /// Opens the knowledge base.
        /// </summary>
        public void ShowHelp()
        {
            OpenPage(m_form, KnowledgeBase);
        }

        /// <summary>
        /// Opens a web page in the browser; when that fails, tells the user the address.
        /// </summary>
        /// <param name="owner">The window the message belongs to.</param>
        /// <param name="url">The address of the page.</param>
        internal static void OpenPage(IWin32Window owner, string url)
        {
            try
            {
                PageOpener(url);
            }
            catch (Exception e) when (e is Win32Exception || e is InvalidOperationException || e is System.IO.FileNotFoundException)
            {
                MetroMessage.Info(owner, url + Environment.NewLine + e.Message);
            }
        }

        private void AddButton()
        {
            if (Button != null)
            {
                return;
            }

            Button = new SimpleButton
            {
                Name = "btnFormHelp",
                Text = "?",
                Size = new Size(BUTTON_SIZE, BUTTON_SIZE),
                Location = new Point(m_form.ClientSize.Width - BUTTON_SIZE - 2, 2),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                TabStop = false
            };
            Button.Click += (sender, args) => ShowHelp();
            m_form.Controls.Add(Button);
            Button.BringToFront();
        }
    }
}
