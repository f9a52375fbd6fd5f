namespace SelsaRen.Pump.UI.Controls.Options
{
    /// <summary>
    /// Template model object 
    /// </summary>
    public class TemplateSourceModel
    {
        /// <summary>
        /// Gets or sets display value(ComboBox)
        /// </summary>
        public string DisplayValue { get; set; }
        /// <summary>
        /// Gets or sets template path
        /// </summary>
        public string TemplateString { get; set; }
    }
}
