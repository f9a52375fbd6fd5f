using System.Collections.Generic;
using SelsaRen.Pump.Engine;

namespace SelsaRen.Pump.Tests.Support
{
    /// <summary>Collects the errors an export or import reports, and goes on or stops as told.</summary>
    public sealed class TestErrorHandler : IErrorHandler
    {
        private readonly bool m_continue;

        public TestErrorHandler(bool continueOnError = false)
        {
            m_continue = continueOnError;
        }

        public List<string> Errors { get; } = new List<string>();

        public bool ContinueOnError(string errorMessage)
        {
            Errors.Add(errorMessage);
            // By default the first error stops the run. Every message is still kept, in order.
            return m_continue;
        }
    }
}
