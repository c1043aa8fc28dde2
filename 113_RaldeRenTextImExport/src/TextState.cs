/*
 * Status codes for texts; None is the default zero value, the others name specific conditions.
 */
namespace RaldeRen.TextImExport {
    enum TextState {
        None, UnexpectedError, TextTooLong, TextPathTooLong, TextMaybeTruncated, DataSetTooLong, TargetNotEmpty, SourceTextsDifferent, TextDefinitionNoMoreExisting, GroupDefinitionNoMoreExisting, TextParameterError, NotConvertibleToAnsi
    }
}
