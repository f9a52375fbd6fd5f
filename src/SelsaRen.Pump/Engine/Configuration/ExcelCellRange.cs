/*
 * Holds the start and end cell references of an Excel range as plain strings.
 */
using System;

namespace SelsaRen.Pump.Engine.Configuration
{
    [Serializable]
    public sealed class ExcelCellRange
    {
        public string StartCell { get; set; }

        public string EndCell { get; set; }
    }
}
