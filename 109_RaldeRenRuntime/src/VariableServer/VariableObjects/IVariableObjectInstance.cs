/*
 * Declares a variable instance defined by the project. It extends IVariableValueObject with its
 * project Definition, group, channel, access right and activation settings. It also adds an
 * AsyncLock named WriterLock and asynchronous initialization and address change.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
   using System;
   using System.Threading.Tasks;
   using RaldeRen.Async;

   /// <summary>
   /// A variable object instance defined by the project.
   /// </summary>
   public interface IVariableObjectInstance : IVariableValueObject
   {
      ProjectFileModel.AccessRight Access { get; }

      bool AutomaticActivation { get; }

      DataChannelObject Channel { get; }

      VariableGroupActivation ControlGroup { get; }

      bool Enabled { get; }

      ProjectFileModel.VariableGroup Group { get; }

      bool IsDefinedInternal { get; }

      bool IsSpecial { get; set; }

      string AccessPath { get; }

      bool WorksInternal { get; }

      bool UseDefaultValueOnError { get; }

      bool SetDefaultValueOnStartup { get; }

      Task<bool> ChangeAddressAsync( string address );

      bool SetControlGroup( VariableGroupActivation variableGroupActivation );

      AsyncLock WriterLock { get; }

      Task InitializeAsync( ILocalizationValuesService localizationValuesService );

      ProjectFileModel.Variable Definition { get; }

      /// <summary>
      /// The nullable bool result gives a third outcome besides true and false. The method takes
      /// the value instance together with an action over IVariableValueObject.
      /// </summary>
      bool? TryChangeActivation( IVariableValueObject valueInstance, Action<IVariableValueObject> activationChangeFunction );
   }
}
