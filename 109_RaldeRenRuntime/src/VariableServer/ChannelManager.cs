using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Driver;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer.VariableObjects;

namespace RaldeRen.Runtime.VariableServer
{
    /// <summary>
    /// Holds the data channels of the variable server and the variable objects built on them;
    /// variable handles and names are resolved here.
    /// </summary>
    public class ChannelManager
    {
        private readonly DataChannelObjectCollection channels = new DataChannelObjectCollection();
        private readonly object channelsLock = new object();

        internal ChannelManager(VariableServer variableServer)
        {
            this.VariableServer = variableServer;
        }

        public VariableServer VariableServer { get; }

        /// <summary>
        /// Log texts the drivers of all channels share.
        /// </summary>
        public ConcurrentDictionary<string, string> DriverTraceTextCollection { get; } = new ConcurrentDictionary<string, string>();

        internal VariableObjectCollection Variables { get; } = new VariableObjectCollection();

        internal DataChannelObject[] Channels
        {
            get
            {
                lock (channelsLock)
                {
                    return channels.ToArray();
                }
            }
        }

        internal void AddChannel(DataChannelObject channel)
        {
            lock (channelsLock)
            {
                channels.Add(channel);
            }
        }

        internal DataChannelObject GetChannel(string name)
        {
            return Channels.FirstOrDefault(c => c.Name == name);
        }

        /// <summary>
        /// Resolves a name, creating the element view of an array or structure element on first use.
        /// </summary>
        internal IVariableObject GetVariableInfo(string variableName)
        {
            return Variables.GetOrAdd(variableName).variable;
        }

        internal IVariableObject GetVariableInstance(uint variableHandle)
        {
            return Variables.TryGetValue(variableHandle, out var variable) ? variable : null;
        }

        internal bool TryGetVariableValueInstance(uint variableHandle, out IVariableValueObject variable)
        {
            if (Variables.TryGetValue(variableHandle, out var variableObject))
            {
                variable = variableObject.ValueInstance;
                return variable != null;
            }

            variable = null;
            return false;
        }

        /// <summary>
        /// Reads the values of each channel group from its driver and hands them to the variables.
        /// </summary>
        internal async Task ReadVariableValuesAsync(IEnumerable<IGrouping<DataChannelObject, IVariableValueObject>> channelValues)
        {
            foreach (var channelGroup in channelValues)
            {
                var variables = channelGroup.ToArray();
                var data = await channelGroup.Key.ReadValuesAsync(variables).ConfigureAwait(false);
                await ApplyReadDataAsync(variables, data).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The data read for the given variables is in the same order: one item bare, several in a MultiData.
        /// </summary>
        internal static async Task ApplyReadDataAsync(IVariableValueObject[] variables, IDriverData data)
        {
            if (data == null)
            {
                return;
            }

            var items = data is IMultiData multiData ? multiData.Values : new[] { data };
            for (var i = 0; i < variables.Length && i < items.Length; i++)
            {
                var variable = variables[i];
                switch (items[i])
                {
                    case IReadDataSingle single:
                        variable.OnDataFromDriver(single.Value, single.Quality, single.TimeStamp);
                        break;
                    case IReadDataStruct _ when variable is IStructureObject structure:
                        structure.UpdateObjectStruct((ushort)variable.Quality, FastDateTime.Now);
                        break;
                    default:
                        continue;
                }

                await variable.FireChangeEventsAsync(Guid.Empty, RemChangeSources.Process).ConfigureAwait(false);
            }
        }

        internal async Task ChangeSingleGroupActivationAsync(string groupName, bool active)
        {
            foreach (var channel in Channels)
            {
                await channel.ChangeGroupsActiveStateAsync(new[] { groupName }, active).ConfigureAwait(false);
            }
        }
    }
}
