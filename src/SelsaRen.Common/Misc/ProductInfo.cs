using System;
using System.IO;
using System.Reflection;

namespace SelsaRen.Common.Misc
{
    /// <summary>
    /// Name, version and application-data folder of the running product (a singleton that
    /// <see cref="Initialize"/> fills once at start-up).
    /// </summary>
    public sealed class ProductInfo
    {
        private static readonly ProductInfo s_instance = new ProductInfo();

        private ProductInfo()
        {
            Initialize(SelsaRenProductId.SELSAREN_PUMP, null);
        }

        /// <summary>Gets the only instance.</summary>
        public static ProductInfo Instance
        {
            get { return s_instance; }
        }

        /// <summary>Gets the product.</summary>
        public SelsaRenProductId ProductId { get; private set; }

        /// <summary>Gets the product name, e.g. "SelsaRen Pump".</summary>
        public string ProductName { get; private set; }

        /// <summary>Gets the version of the product assembly.</summary>
        public Version Version { get; private set; }

        /// <summary>Gets the version as shown to the user: major.minor.build.</summary>
        public string FormatVersion
        {
            get { return Version.ToString(3); }
        }

        /// <summary>
        /// Gets the product's folder under the user's local application data:
        /// <c>SelsaRen/&lt;product name&gt;</c>.
        /// </summary>
        public string ApplicationAppDataFolder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "SelsaRen", ProductName);
            }
        }

        /// <summary>Sets the product and reads its version.</summary>
        /// <param name="productId">The product.</param>
        /// <param name="productAssembly">The assembly whose version is the product's; <c>null</c> for this one.</param>
        public void Initialize(SelsaRenProductId productId, Assembly productAssembly)
        {
            ProductId = productId;
            ProductName = GetProductName(productId);
            Version = (productAssembly ?? typeof(ProductInfo).Assembly).GetName().Version;
        }

        private static string GetProductName(SelsaRenProductId productId)
        {
            switch (productId)
            {
                case SelsaRenProductId.SELSAREN_PUMP:
                    return "SelsaRen Pump";
                default:
                    return productId.ToString();
            }
        }
    }
}
