/*
 * Parsed form of a text: skeleton and parameter strings, an IParameter array, a TextSegment array
 * and a TextKeyValidation result.
 */
using RaldeRen.Runtime.FormatingText;

namespace RaldeRen.Runtime.System.Language
{
  public interface ITextSkeleton
  {
    string Skeleton { get; }
    string Params { get; }
    IParameter[] Parameters { get; }
    TextSegment[] SegmentCollection { get; }
    TextKeyValidation Validation { get; }
  }
}
