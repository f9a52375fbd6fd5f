/*
 * Tests SqlScriptParser, which pulls INSERT statements out of a SQL script as a table name, a
 * column list and raw value literals. USE lines, GO separators, and inserts with no column list or
 * no VALUES clause yield nothing.
 */
using System.Linq;
using SelsaRen.Pump.Engine.Parsing;
using Xunit;

namespace SelsaRen.Pump.Tests.Engine
{
    public class SqlScriptParserTests
    {
        [Fact]
        public void ParsesEveryInsertWithItsTableColumnsAndValues()
        {
            const string script = "USE [Shop]\nGO\n" +
                "INSERT INTO [dbo].[Customer] ([Id], [Name], [Note]) VALUES (1, N'O''Brien', NULL)\n" +
                "insert [sales].[Order Line]([Id],[Text]) values (2, 'a, (b) c')\nGO\n" +
                "INSERT INTO [dbo].[Customer] ([Id], [Name], [Note]) VALUES (3, N' Dee', N'O'' Neil')\n";

            var statements = new SqlScriptParser().Parse(script).ToList();

            Assert.Equal(3, statements.Count);
            Assert.Equal("dbo.Customer", statements[0].Table);
            Assert.Equal(new[] { "Id", "Name", "Note" }, statements[0].Columns);
            // Values stay as raw SQL literals: the N prefix, the outer quotes and doubled quotes
            // inside are all kept.
            Assert.Equal(new[] { "1", "N'O''Brien'", "NULL" }, statements[0].Values);
            Assert.Equal("sales.Order Line", statements[1].Table);
            // Lower case insert without INTO is accepted, the bracketed table name keeps its
            // space, and the comma and parentheses inside quotes do not split the value.
            Assert.Equal(new[] { "2", "'a, (b) c'" }, statements[1].Values);
            Assert.Equal(new[] { "3", "N' Dee'", "N'O'' Neil'" }, statements[2].Values);
        }

        [Fact]
        public void SkipsAnInsertWithoutColumnListOrValues()
        {
            const string script = "INSERT INTO T VALUES (1)\nINSERT INTO T ([A]) SELECT 1\nINSERT INTO T ([A]) VALUES (3)";

            var statements = new SqlScriptParser().Parse(script).ToList();

            // The first insert has no column list and the second uses SELECT, so only the third
            // yields a statement.
            Assert.Equal(new[] { "3" }, statements.Single().Values);
        }
    }
}
