namespace RaldeRen.Driver.Internal
{
	using System;

	/// <summary>
	/// Name and update rate are copied once at construction. Only Active can change afterwards.
	/// </summary>
	internal class ItemGroup
	{
        /// <summary>
        /// Konstruktor von ItemGroup
        /// </summary>
        /// <param name="itemGroup">Incomming Itemgroup from OPC COM</param>
        /// <param name="serverItemIds">Array für Serveritemhandles in der Gruppe</param>
        internal ItemGroup(IItemGroup itemGroup, Item[] serverItemIds)
		{
            UpdateRate = itemGroup.UpdateRate;
            // Despite its name, this holds the Item objects themselves, not handles.
            ServerItemIds = serverItemIds;
            GroupName = itemGroup.Name;
            Active = itemGroup.Active;
        }

        /// <summary>
        /// UpdateRate dieser Gruppe
        /// </summary>
        internal int UpdateRate { get; private set; }

        /// <summary>
        /// Name dieser Gruppe
        /// </summary>
        internal string GroupName { get; private set; }

        /// <summary>
        /// Wird diese Gruppe gelesen
        /// </summary>
        internal bool Active { get; set; }

        /// <summary>
        /// Array für Serveritemhandles in der Gruppe
        /// </summary>
        internal Item[] ServerItemIds { get; private set; }

    }
}
