/*
 * Declares a variable object that holds a value with a quality and a timestamp, raises
 * ValueChanged, and carries metadata such as unit texts, array dimensions, the default value and
 * access flags. Values come from the driver through OnDataFromDriver, with an OPC quality and a
 * time. They come from clients through SetValueToCache, with a change source.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
   using System;
   using System.Collections.Generic;
   using System.Threading.Tasks;
   using RaldeRen.RemoteService;
   using RaldeRen.Runtime.Internals;
   using RaldeRen.Runtime.Language;

   /// <summary>
   /// A variable object holding a value.
   /// </summary>
   public interface IVariableValueObject : IVariableObject
   {
      event EventHandler<ValueChangedEventArgs> ValueChanged;

      string Comment { get; }

      string CurrentProcessUnitText { get; }

      object DefaultValue { get; }

      IList<ProjectFileModel.ArrayDimension> ArrayDimensions { get; }

      string DisplayUnitName { get; }

      /// <summary>
      /// A nullable bool with a setter, so it has three states: null, true and false.
      /// </summary>
      bool? ForcedActivation { get; set; }

      bool IsClientInternal { get; }

      bool IsDirty { get; }

      bool IsReadFromChannelAllowed { get; }

      bool HasWriteAccess { get; }

      int ItemCount { get; }

      string LocalizableName { get; }

      string NameTextId { get; }

      RemParameterValue[] AttachedParameterValues { get; }

      bool MustBeActive { get; }

      string Name { get; }

      DataItemType ObjectType { get; }

      string PlcAddress { get; }

      DataQuality Quality { get; }

      int ServerHandle { get; set; }

      bool SinglePowerTag { get; }

      string Struct { get; }

      DateTime Timestamp { get; }

      object Value { get; }

      int StringLength { get; }

      bool CheckIsOutdated( DateTime currentTime );

      void ConnectToUnit( UnitClassObject unitObject );

      Driver.IInitItem CreateInitItem();

      /// <summary>
      /// Only the writer Guid and the change source are required; writerHandles defaults to null
      /// and invocationSource to DataItemType.Default.
      /// </summary>
      Task<bool> FireChangeEventsAsync( Guid writtenBy, RemChangeSources source, uint[] writerHandles = null, DataItemType invocationSource = DataItemType.Default );

      object GetDiscreteValue( VariableAddressInfo addressInfo );

      RemUnitClass GetProcessUnitClass();

      bool SetValueToCache( object objValue, VariableAddressInfo assignement, RemChangeSources changeSource );

      void OnDataFromDriver( object objData, Driver.OPCQuality quality, DateTime dtTime );

      /// <summary>
      /// Follows the Try pattern: it returns whether the conversion succeeded and hands back the
      /// converted value through the out parameter.
      /// </summary>
      bool TryConvertValueToProcessValue( VariableAddressInfo addressInfo, object value, out object convertedValue );

      ITrackingHandler TrackingHandler { get; }

      Task InitializeAsync( Quality initialQuality, ILocalizationValuesService localizationValuesService, LocalizableText localizableParentText );
   }
}
