/*
 * Declares an enumerable store of changed-property records that collects values and a storable
 * state per cloned element. It saves them asynchronously through a StreamWriter, given the runtime
 * project file and a cancellation token.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.RuntimeFile
{
    public interface ICustomAttributeDictionary : IEnumerable<IChangedPropertiesInfo>
    {
        void AddPropertyValue(object clonedElement, string parameterName, object value);
        void SetRuntimeStorableObjectState(object clonedElement, RuntimeStorableObjectState getName);
        Task SaveAsync(StreamWriter stream, ProjectFile runtimeProjectFile, CancellationToken fileOperationPowerfailToken);
    }
}
