namespace SelsaRen.Common.Misc
{
    /// <summary>Identifies the product that <see cref="ProductInfo"/> describes.</summary>
    public enum SelsaRenProductId
    {
        /// <summary>SelsaRen Pump.</summary>
        SELSAREN_PUMP
    }
}
