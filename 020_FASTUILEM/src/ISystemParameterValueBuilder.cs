/*
 * Extends the parameter value builder with typed setters and getters for a fixed set of system
 * text parameters: the text itself, Param1 in plain and localizable form, an integer Param2 and an
 * untyped Tag value.
 */
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace FAST.UI.LEM
{
    public interface ISystemParameterValueBuilder : IParameterValueBuilder
    {
        Task SetTextParameterValueAsync(LocalizableText text);

        Task SetTextParameterValueAsync(string text, params (string Name, object Value)[] textParameters);

        Task SetTextParameterValueAsync(string localizableText, string localizableName, int? index, string name, string comment, bool storable);

        Task SetParam1ValueAsync(string parameter1);

        Task SetParam1ValueAsync(RemLocalizableTextParameter parameter1);

        /// <summary>
        /// The plain and localizable forms of Param1 have separate setters and getters.
        /// </summary>
        Task SetLocalizableParam1ValueAsync(string parameter1);

        Task SetLocalizableParam1ValueAsync(RemLocalizableTextParameter localizableTextParameter1);

        Task SetParam2ValueAsync(int parameter2);

        Task SetTagValueAsync(object tag);

        string GetParam1Value();
        string GetLocalizableParam1Value();

        int GetParam2Value();

        object GetTagValue();
    }
}
