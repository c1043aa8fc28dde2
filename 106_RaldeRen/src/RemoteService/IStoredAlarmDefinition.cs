/*
 * Settable alarm definition record: names, localized texts, numeric id, group definition id and
 * instance type.
 */
namespace RaldeRen.RemoteService
{
  public interface IStoredAlarmDefinition
  {
    string Name { get; set; }
    string LocalizedText { get; set; }
    string LocalizedName { get; set; }
    int Id { get; set; }
    int GroupDefinitionId { get; set; }
    RemAlarmInstanceTypeInfo AlarmInstanceType { get; set; }
  }
}
