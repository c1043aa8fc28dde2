/*
 * Read-only contract exposing a definition's numeric Id and its FullName.
 */
namespace RaldeRen.RemoteService
{
  public interface IHierarchicalDefinition
  {
    int Id { get; }
    string FullName { get; }
  }
}
