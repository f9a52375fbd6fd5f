namespace SelsaRen.Pump.Engine
{
    /// <summary>
    /// Represents a handler invoked on each error occurred during data export or import.
    /// </summary>
    public interface IErrorHandler
    {
        /// <param name="errorMessage">Reason of failure.</param>
        /// <returns><value>true</value> if import should continue, <value>false</value> if import should be interrupted.</returns>
        bool ContinueOnError(string errorMessage);
    }
}
