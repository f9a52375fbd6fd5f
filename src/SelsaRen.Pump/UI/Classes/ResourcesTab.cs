using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using SelsaRen.Common.UI;

namespace SelsaRen.Pump.UI.Classes
{
    /// <summary>
    /// The "Resources" page of the main window's ribbon: help and product links, sending the logs, activation
    /// and the about box. The links open in the browser; the other buttons raise events that the window handles.
    /// </summary>
    public class ResourcesTab
    {
        private readonly RibbonControl m_ribbon;
        private readonly Form m_owner;
        private readonly string m_knowledgeBase;
        private readonly string m_productPage;

        /// <summary>
        /// Initializes the tab for a ribbon.
        /// </summary>
        /// <param name="ribbon">The ribbon that gets the page.</param>
        /// <param name="owner">The window of the ribbon.</param>
        /// <param name="knowledgeBase">The address of the product's knowledge base.</param>
        /// <param name="productPage">The address of the product's home page.</param>
        public ResourcesTab(RibbonControl ribbon, Form owner, string knowledgeBase, string productPage)
        {
            m_ribbon = ribbon;
            m_owner = owner;
            m_knowledgeBase = knowledgeBase;
            m_productPage = productPage;
        }

        /// <summary>Occurs when About is clicked.</summary>
        public event Action AboutClicked;

        /// <summary>Occurs when Activate is clicked.</summary>
        public event Action ActivateClicked;

        /// <summary>Occurs when Send logs is clicked.</summary>
        public event Action SendLogsClicked;

        /// <summary>
        /// Gets the ribbon page (null until <see cref="GenerateResourcesTab"/> is called).
        /// </summary>
        public RibbonPage Page { get; private set; }

        /// <summary>
        /// Adds the Resources page as the last page of the ribbon (again, if it was added before).
        /// </summary>
        /// <param name="isFreeProduct">Whether the product is free: a free product has no Activate button.</param>
        public void GenerateResourcesTab(bool isFreeProduct)
        {
            if (Page != null)
            {
                m_ribbon.Pages.Remove(Page);
            }

            var help = CreateGroup("rpgHelp", "Help");
            help.ItemLinks.Add(CreateButton("btnKnowledgeBase", "Knowledge base", Icons.Library.Large(),
                () => FormHelpButton.OpenPage(m_owner, m_knowledgeBase)));
            help.ItemLinks.Add(CreateButton("btnProductPage", "Product page", Icons.EmptyIcon.Large(),
                () => FormHelpButton.OpenPage(m_owner, m_productPage)));

            var support = CreateGroup("rpgSupport", "Support");
            support.ItemLinks.Add(CreateButton("btnSendLogs", "Send logs", Icons.EmptyIcon.Large(), () => SendLogsClicked?.Invoke()));

            var about = CreateGroup("rpgAbout", "About");
            if (!isFreeProduct)
            {
                about.ItemLinks.Add(CreateButton("btnActivate", "Activate", Icons.EmptyIcon.Large(), () => ActivateClicked?.Invoke()));
            }
            about.ItemLinks.Add(CreateButton("btnAbout", "About", Icons.Info.Large(), () => AboutClicked?.Invoke()));

            Page = new RibbonPage { Name = "rbnResources", Text = "Resources" };
            Page.Groups.AddRange(new[] { help, support, about });
            m_ribbon.Pages.Add(Page);
        }

        private static RibbonPageGroup CreateGroup(string name, string text)
        {
            return new RibbonPageGroup { Name = name, Text = text, ShowCaptionButton = false };
        }

        private BarButtonItem CreateButton(string name, string caption, Image image, Action click)
        {
            var button = new BarButtonItem { Name = name, Caption = caption };
            button.ImageOptions.LargeImage = image;
            button.ItemClick += (sender, args) => click();
            m_ribbon.Items.Add(button);
            return button;
        }
    }
}
