namespace SelsaRen.Pump.UI.Controls.Grid
{
    /// <summary>
    /// Grid controls of the application. The main grid itself (<see cref="SelsaRen.Pump.UI.Controls.MainGrid"/>)
    /// sits in <c>SelsaRen.Pump.UI.Controls</c>; this namespace is imported by the project class.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGenerated]
    internal class NamespaceDoc
    {
    }
}
