/*
 * Tests TableNameParser on bracketed and bare names, and on names with an empty schema or name
 * part.
 */
using System;
using SelsaRen.Pump.Engine.Database;
using Xunit;

namespace SelsaRen.Pump.Tests.Engine
{
    public class TableNameParserTests
    {
        [Theory]
        [InlineData("[sales].[Order]", "Order", "sales.Order", "[sales].[Order]")]
        [InlineData("Customer", "Customer", "Customer", "[Customer]")]
        public void ParsesSchemaAndName(string text, string name, string fullName, string qualifiedName)
        {
            // A name without a schema gets none added: FullName stays the bare name and
            // QualifiedName only brackets it.
            var tableName = new TableNameParser().Parse(text);

            Assert.Equal(name, tableName.Name);
            Assert.Equal(fullName, tableName.FullName);
            Assert.Equal(qualifiedName, tableName.QualifiedName);
        }

        [Theory]
        [InlineData("")]
        [InlineData(".Order")]
        [InlineData("dbo.")]
        public void RejectsEmptyParts(string text)
        {
            // An empty text, an empty schema before the dot and an empty name after it each throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => new TableNameParser().Parse(text));
        }
    }
}
