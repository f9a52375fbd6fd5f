using System.Data.SqlClient;

namespace SelsaRen.Common.Db
{
    /// <summary>A message (error or information) that SQL Server sent for a script.</summary>
    public class ServerMessageBase
    {
        internal ServerMessageBase(SqlError error, int firstLine)
        {
            Number = error.Number;
            Severity = error.Class;
            LineNumber = error.LineNumber + firstLine - 1;
            Message = error.Message;
        }

        /// <summary>Gets the message number.</summary>
        public int Number { get; }

        /// <summary>Gets the severity; above 10 the message is an error.</summary>
        public byte Severity { get; }

        /// <summary>Gets whether the message is an error.</summary>
        public bool IsError
        {
            get { return Severity > 10; }
        }

        /// <summary>Gets the line of the whole script the message is about.</summary>
        public int LineNumber { get; }

        /// <summary>Gets the message text.</summary>
        public string Message { get; }

        /// <summary>Gets the message as "Line n: text".</summary>
        public override string ToString()
        {
            return string.Format("Line {0}: {1}", LineNumber, Message);
        }
    }
}
