/*
 * Tells whether a string is plain text (0), a directory path (1) or a file path (2).
 */
namespace RaldeRen.RuntimeManagement;

public enum StringSourceType
{
    Text = 0,

    DirectoryPath = 1,

    FilePath = 2
}
