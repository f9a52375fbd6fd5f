namespace SelsaRen.Pump.Engine.Helpers
{
    /// <summary>
    /// Helpers of the engine that the application's grid models import.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGenerated]
    internal class NamespaceDoc
    {
    }
}
