/*
 * Options for the decimal separator and the serialized output format.
 */
namespace NorskaLib.Spreadsheets
{
    public enum SpreadsheetDecimalFormat
    {
        Dot = 0,
        Comma = 1
    }

    public enum SpreadsheetSerializationFormat
    {
        JSON = 0,
        Binary = 1
    }
}
