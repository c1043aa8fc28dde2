/*
 * Event arguments for configuration changes: the base carries the action, such as Added or
 * Changed, and the module subclass adds the affected module, created only within this assembly.
 */
namespace RaldeRen.ServerManager.Controlling;

public abstract class EventConfigurationEventArgs : EventArgs
{
    protected EventConfigurationEventArgs(EventConfigurationAction action) { Action = action; }

    public EventConfigurationAction Action { get; }
}

public class ModuleEventConfigurationEventArgs : EventConfigurationEventArgs
{
    internal ModuleEventConfigurationEventArgs(EventConfigurationAction action, ModuleEventConfiguration module) : base(action) { Module = module; }

    public ModuleEventConfiguration Module { get; }
}
