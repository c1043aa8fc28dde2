/*
 * Why an item was modified: Changed 0, Added 1, Removed 2 by implicit numbering.
 */
namespace RaldeRen.RemoteService
{
  public enum RemItemModifiedCause
  {
    Changed,
    Added,
    Removed
  };
}
