/*
 * A PropertyInfo that presents a real property under a migrated name and type. It forwards
 * attributes, accessors and flags to the wrapped property, and converts values in GetValue and
 * SetValue. Conversion uses either an ITransform instance of the As type or an ITransformer
 * created from the By type.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace RaldeRen.Xaml;

public class TransformationPropertyInfo : PropertyInfo
{
    public TransformationPropertyInfo(MigratePropertyFromAttribute migration, PropertyInfo targetProperty)
    {
        this.Migration = migration;
        this.TargetProperty = targetProperty;
    }

    protected MigratePropertyFromAttribute Migration { get; }

    protected PropertyInfo TargetProperty { get; }

    /// <summary>
    /// Created on the first GetValue or SetValue that finds a By type, then reused by later calls.
    /// </summary>
    protected ITransformer MigrationHelper { get; private set; }

    public override object[] GetCustomAttributes(bool inherit)
    {
        return TargetProperty.GetCustomAttributes(inherit);
    }

    public override object[] GetCustomAttributes(Type attributeType, bool inherit)
    {
        return this.TargetProperty.GetCustomAttributes(attributeType, inherit);
    }

    public override bool IsDefined(Type attributeType, bool inherit)
    {
        return TargetProperty.IsDefined(attributeType, inherit);
    }

    public override Type DeclaringType => TargetProperty.DeclaringType;

    public override string Name => this.Migration.SourceName ?? TargetProperty.Name;

    public override Type ReflectedType => TargetProperty.ReflectedType;

    public override MethodInfo[] GetAccessors(bool nonPublic)
    {
        return this.TargetProperty.GetAccessors(nonPublic);
    }

    public override MethodInfo GetGetMethod(bool nonPublic)
    {
        return TargetProperty.GetGetMethod(nonPublic);
    }

    public override ParameterInfo[] GetIndexParameters()
    {
        return TargetProperty.GetIndexParameters();
    }

    public override MethodInfo GetSetMethod(bool nonPublic)
    {
        return TargetProperty.GetSetMethod(nonPublic);
    }

    /// <summary>
    /// Tries the As type first: a new instance is created on every call, Backward fills it from the
    /// real value, and that instance is returned. If no As instance is an ITransform, the By
    /// helper's Backward result is returned, and with neither the raw value is returned.
    /// </summary>
    public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
    {
        var value = TargetProperty.GetValue(obj, invokeAttr, binder, index, culture);
        if (Migration.By is object && MigrationHelper is null)
            MigrationHelper = Migration.By.CreateInstanceOrDefault() as ITransformer;

        if (Migration.As is object)
        {
            if (Migration.As.CreateInstanceOrDefault() is ITransform transform)
            {
                transform.Backward(value, Name);
                return transform;
            }
        }

        if (MigrationHelper is object)
            return MigrationHelper.Backward(value, Name);

        return value;
    }

    public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
    {
        // A value of exactly the real property's type is written directly with no conversion. A
        // null value has no type, so it continues to the conversion steps.
        if (value?.GetType() == TargetProperty.PropertyType)
        {
            TargetProperty.SetValue(obj, value, invokeAttr, binder, index, culture);
            return;
        }

        if (this.Migration.By is object && MigrationHelper is null)
            MigrationHelper = Migration.By.CreateInstanceOrDefault() as ITransformer;

        // Forward on an ITransform produces the real value. Otherwise the By helper converts the
        // value, and with neither the value is written unchanged.
        if (Migration.As is object && value is ITransform transform)
        {
            value = transform.Forward(Name);
        }
        else if (MigrationHelper is object)
            value = MigrationHelper.Forward(value, Name);

        TargetProperty.SetValue(obj, value, invokeAttr, binder, index, culture);
    }

    public override PropertyAttributes Attributes => TargetProperty.Attributes;

    public override bool CanRead => TargetProperty.CanRead;

    public override bool CanWrite => TargetProperty.CanWrite;

    /// <summary>
    /// Exposes the As type, which is null when the attribute names only a target name.
    /// </summary>
    public override Type PropertyType => this.Migration.As;

    /// <summary>
    /// Returns the real type, then As. XamlObjectDeserializer tries each of these when an attribute
    /// value does not convert to PropertyType.
    /// </summary>
    public override Type[] GetOptionalCustomModifiers()
    {
        return new[] { TargetProperty.PropertyType, Migration.As };
    }
}
