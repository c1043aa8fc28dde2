/*
 * Holds optional criteria for selecting variables: lists of channel names, group names, type codes
 * and structure names, plus a search string. It does no matching itself.
 */
using System;
using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Filter for variables, all members ae optional
  /// </summary>
  public class RemVariablesFilter 
  {
    [OrderAttribute(577)]
    public string[] ChannelNames { get; set; }

    [OrderAttribute(580)]
    public string[] GroupNames { get; set; }
    [OrderAttribute(583)]
    public TypeCode[] Types { get; set; }
    [OrderAttribute(586)]
    public string[] Structures { get; set; }
    [OrderAttribute(589)]
    public string SearchString { get; set; }
  }
}
