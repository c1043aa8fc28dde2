/*
 * Models configured server components in three levels, each adding its own settings, and merges
 * one component's settings into another. Merge picks the most derived type the other object
 * matches and dispatches to a virtual OnMerge overload. The overloads chain toward the base, so
 * each level copies its own values and then lets its base copy Active. The target is changed in
 * place and returned.
 */
using System;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{

    public class ServerComponent : ConfigurationBase<ServerConfig>, IMergable
    {

        private String name;

        public String Name
        {
            get => GetName();
            // The old name is read before the assignment so that the change notice carries the
            // previous value.
            set
            {
                String oldName = GetName();
                name = value;
                HierarchicalItemExtension.NameHasChanged(this, oldName);
            }
        }

        public bool Active { get; set; }

        public override string GetName()
        {
            return name;
        }

        public object Merge(object rhObject, MergeStrategy strategy)
        {
            // The type tests run from most to least derived, because a CustomServerComponent would
            // also match the other two checks. Any other object gives null.
            if (rhObject is CustomServerComponent csc)
            {
                return OnMerge(csc, strategy);
            }

            if (rhObject is ExtendedServerComponent esc)
            {
                return OnMerge(esc, strategy);
            }

            if (rhObject is ServerComponent sc)
            {
                return OnMerge(sc, strategy);
            }

            return null;
        }

        protected virtual object OnMerge(ServerComponent serverComponent, MergeStrategy strategy)
        {
            Active = serverComponent.Active;
            return this;
        }

        protected virtual object OnMerge(ExtendedServerComponent serverComponent, MergeStrategy strategy)
        {
            Active = serverComponent.Active;
            return this;
        }

        protected virtual object OnMerge(CustomServerComponent serverComponent, MergeStrategy strategy)
        {
            return OnMerge((ExtendedServerComponent)serverComponent, strategy);
        }
    }


    public class ExtendedServerComponent : ServerComponent
    {
        public String FileManagerTypeFullName { get; set; }

        protected override object OnMerge(ExtendedServerComponent serverComponent, MergeStrategy strategy)
        {
            if (serverComponent.FileManagerTypeFullName != null)
            {
                FileManagerTypeFullName = serverComponent.FileManagerTypeFullName;
            }

            return base.OnMerge(serverComponent, strategy);
        }
    }

    public class CustomServerComponent : ExtendedServerComponent
    {
        private String typeFullName;

        /// <summary>
        /// Setting a type name also fills a null or empty Name from it: for example, "A.B.MyServer,
        /// MyLib" gives "MyServer". An existing Name is kept.
        /// </summary>
        public String TypeFullName
        {
            get => typeFullName;
            set
            {
                typeFullName = value;
                if (String.IsNullOrEmpty(Name))
                {
                    Name = GetNameFromFullName();
                }
            }
        }

        public int StartOrder { get; set; }

        public bool WaitForInitReady { get; set; }


        /// <summary>
        /// Drops everything from the first comma onwards, then returns the text after the last dot.
        /// </summary>
        public String GetNameFromFullName()
        {
            String typeName = TypeFullName;
            if (TypeFullName.Contains(","))
            {
                typeName = TypeFullName.Split(',')[0];
            }
            var list = typeName.Split('.');
            return list[list.Length - 1];
        }


        /// <summary>
        /// Writes the field rather than the property, so merging never renames the component. A
        /// null value on the source leaves the target's value unchanged, the same way
        /// FileManagerTypeFullName is handled further down the chain.
        /// </summary>
        protected override object OnMerge(CustomServerComponent serverComponent, MergeStrategy strategy)
        {
            if (serverComponent.TypeFullName != null)
            {
                typeFullName = serverComponent.TypeFullName;
            }

            return base.OnMerge(serverComponent, strategy);
        }


    }
}
