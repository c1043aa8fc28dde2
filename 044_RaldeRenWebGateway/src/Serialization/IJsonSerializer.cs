/*
 * Serializer contract that converts between strings and objects both ways, registers named types
 * and enum converters, and checks for error types. IPropertiesToSerialize lets an object expose a
 * list of property names.
 */
using System;
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Serialization
{
	public interface IJsonSerializer
	{
		string Serialize(Object toSerializeObject);
		T Deserialize<T>(string str);
		Object ToObjectArray(Object o);
		void AddServerObjectBinder(IDictionary<string, Type> types);
		bool IsErrorType(object parameter);

		void AddStringEnumConverter(Type type);
	}

	public interface IPropertiesToSerialize
	{
		List<string> PropertiesToSerialize { get; } 
	}
}
