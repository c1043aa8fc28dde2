/*
 * Four selection states; Undefined is the default zero value, distinct from None.
 */
namespace RaldeRen.TextImExport {
    enum SelectionMode {
        Undefined, None, All, Mixed
    }
}
