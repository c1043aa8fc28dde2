/*
 * A TransformationPropertyInfo that decides once, in its constructor, which shape of a property to
 * expose for a target file version. When the attribute's MaxSupportedFileVersion is at least that
 * version, the name comes from the migration's SourceName and all three type properties come from
 * As. Otherwise the wrapped property's own name and types are exposed.
 */
using System;
using System.Reflection;

namespace RaldeRen.Xaml
{
    public class CompatibilityPropertyInfo : TransformationPropertyInfo
    {
        private readonly bool downgradeProperty;

        public CompatibilityPropertyInfo(MigratePropertyFromAttribute migration, PropertyInfo targetProperty, Version targetFileVersion)
            : base(migration, targetProperty)
        {
            this.downgradeProperty = migration.MaxSupportedFileVersion >= targetFileVersion;
        }

        public override string Name => this.downgradeProperty
            ? Migration.SourceName
            : TargetProperty.Name;

        public override Type DeclaringType => this.downgradeProperty
            ? Migration.As
            : TargetProperty.DeclaringType;

        public override Type ReflectedType => this.downgradeProperty
            ? Migration.As
            : TargetProperty.ReflectedType;

        public override Type PropertyType => this.downgradeProperty
            ? Migration.As
            : TargetProperty.PropertyType;
    }
}
