/*
 * Three enums name the choices a CSV parser offers for parse errors, missing fields and repeated
 * header names.
 */
namespace Pritelio.Atlanta.CsvParse
{
    public enum ParseErrorAction
    {
        RaiseEvent,
        AdvanceToNextLine,
        ThrowException
    }

    public enum MissingFieldAction
    {
        ParseError,
        ReplaceByEmpty,
        ReplaceByNull
    }

    public enum RepeatedFieldHeaderAction
    {
        ThrowException,
        SkipRepeatedField
    }
}
