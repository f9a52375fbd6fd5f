namespace SelsaRen.Pump.Engine
{
    /// <summary>
    /// Represents a handler invoked on each warning occurred during data export or import.
    /// </summary>
    public interface IWarningHandler
    {
        /// <param name="message">Warning message that should be displayed.</param>
        void ShowWarning(string message);
    }
}
