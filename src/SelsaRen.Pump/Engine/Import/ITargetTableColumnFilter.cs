/*
 * Internal contract for narrowing a sequence of table-object columns to those kept.
 */
using System.Collections.Generic;
using SelsaRen.Common.Scripting;

namespace SelsaRen.Pump.Engine.Import
{
    internal interface ITargetTableColumnFilter
    {
        IEnumerable<ISqlTabledObjectColumn> Filter(IEnumerable<ISqlTabledObjectColumn> columns);
    }
}
