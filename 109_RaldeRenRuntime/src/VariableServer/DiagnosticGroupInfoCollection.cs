/*
 * Tracks diagnostic groups by name and flags which ones need attention. Each handler wraps a
 * DiagnosticGroupInfo and records whether its activation or active-variable count changed since
 * the last ResetDirtyFlag call, and the collection marks groups reported by a driver as
 * MustBeChecked.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.Runtime.VariableServer
{
    public class DiagnosticGroupInfoCollection : KeyedCollection<string, DiagnosticGroupInfoHandler>
    {
        protected override string GetKeyForItem(DiagnosticGroupInfoHandler item)
        {
            return item.Name;
        }

        public void ChangingGroupActivation(IEnumerable<string> driverGroups)
        {
            // Driver group names not in the collection are skipped, and MustBeChecked is only ever
            // set here, never cleared.
            var commonGroups = driverGroups.Where(g => Contains(g));
            foreach (var group in commonGroups)
            {
                this[group].MustBeChecked = true;
            }
        }

    }

    public class DiagnosticGroupInfoHandler
    {
        public DiagnosticGroupInfoHandler(DiagnosticGroupInfo info)
        {
            Info = info;
            IsDirty = true;
        }

        public DiagnosticGroupInfo Info { get; private set; }

        public string Name { get { return Info.Name; } }

        public bool IsDirty { get; private set; }

        public bool MustBeChecked { get; set; }


        public void ChangeActivation(bool activeState, int variables)
        {
            // Dirtiness is only raised here, so a change stays pending until ResetDirtyFlag; e.g.
            // Active false with a call of (true, 5) sets it.
            IsDirty |= Info.Active ^ activeState;
            Info.Active = activeState;
            IsDirty |= !(Info.ActiveVariables == variables);
            Info.ActiveVariables = variables;
        }

        public bool ResetDirtyFlag()
        {
            bool wasDirty = IsDirty;
            IsDirty = false;
            return wasDirty;
        }
    }
}
