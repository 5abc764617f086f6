/*
 * Checks the two field-type helpers. getFieldType maps .NET type names to SQL field types, and
 * convertFieldValue turns text into a value of a given field type.
 */
using System;
using Xunit;
using FieldType = FoX.SQLTableField.eSQLFieldType;

public class FieldTypeTests
{
    [Fact]
    public void ColumnTypeNamesGiveFieldTypes()
    {
        Assert.Equal(FieldType.eSQLString, Module1.getFieldType("System.String"));
        Assert.Equal(FieldType.eSQLBoolean, Module1.getFieldType("System.Boolean"));
        Assert.Equal(FieldType.eSQLByte, Module1.getFieldType("System.Byte"));
        // SByte shares eSQLByte with Byte, and a type with no mapping, such as Guid, gives NOTDEF.
        Assert.Equal(FieldType.eSQLByte, Module1.getFieldType("System.SByte"));
        Assert.Equal(FieldType.eSQLShort, Module1.getFieldType("System.Int16"));
        Assert.Equal(FieldType.eSQLInt, Module1.getFieldType("System.Int32"));
        Assert.Equal(FieldType.eSQLLong, Module1.getFieldType("System.Int64"));
        Assert.Equal(FieldType.eSQLFloat, Module1.getFieldType("System.Single"));
        Assert.Equal(FieldType.eSQLDouble, Module1.getFieldType("System.Double"));
        Assert.Equal(FieldType.eSQLDecimal, Module1.getFieldType("System.Decimal"));
        Assert.Equal(FieldType.eSQLDateTime, Module1.getFieldType("System.DateTime"));
        Assert.Equal(FieldType.NOTDEF, Module1.getFieldType("System.Guid"));
    }

    [Fact]
    public void TextValuesAreConvertedToTheFieldType()
    {
        // For booleans, 0 is false and any other number, -1 included, is true, as is the word
        // true. Other words, such as yes, throw FormatException.
        Assert.Equal(false, Module1.convertFieldValue("0", FieldType.eSQLBoolean));
        Assert.Equal(true, Module1.convertFieldValue("1", FieldType.eSQLBoolean));
        Assert.Equal(true, Module1.convertFieldValue("-1", FieldType.eSQLBoolean));
        Assert.Equal(true, Module1.convertFieldValue("true", FieldType.eSQLBoolean));
        Assert.Throws<FormatException>(() => Module1.convertFieldValue("yes", FieldType.eSQLBoolean));
        // Assert.Equal compares through object here, so the result must be boxed as int for
        // eSQLInt and as long for eSQLLong. 9000000000 exceeds Int32.MaxValue, 2147483647, so only
        // a long can hold it.
        Assert.Equal(42, Module1.convertFieldValue("42", FieldType.eSQLInt));
        Assert.Equal(9000000000L, Module1.convertFieldValue("9000000000", FieldType.eSQLLong));
        Assert.Equal(new DateTime(2026, 12, 10), Module1.convertFieldValue("2026-12-10", FieldType.eSQLDateTime));
        // NOTDEF returns the text unchanged, as a string.
        Assert.Equal("42", Module1.convertFieldValue("42", FieldType.NOTDEF));
    }
}
