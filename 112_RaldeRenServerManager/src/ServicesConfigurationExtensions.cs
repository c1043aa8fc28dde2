/*
 * Reads and writes configuration objects as JSON with System.Text.Json. Reading a file accepts
 * numbers written as quoted strings, while writing uses the default options and returns the UTF-8
 * text.
 */
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using RaldeRen.ServicesManagement;

namespace RaldeRen.ServerManager;

public static class ServicesConfigurationExtensions
{
    public static async Task<T> CreateFromJsonFileAsync<T>(string pathToFile)
    {
        using var fileStream = File.OpenRead(pathToFile);
        return await JsonSerializer.DeserializeAsync<T>(fileStream, jsonSerializerOptions)
                                    .ConfigureAwait(false);

    }

    public static async Task<string> ToJsonStringAsync<T>(T instance)
    {
        using var memoryStream = new MemoryStream();
        await JsonSerializer.SerializeAsync(memoryStream, instance)
            .ConfigureAwait(false);
        // The serializer writes UTF-8 bytes to the stream; they are decoded here into a string.
        return Encoding.UTF8.GetString(memoryStream.ToArray());
    }

    // Create from appsettings.json
    static readonly JsonSerializerOptions jsonSerializerOptions = new ()
    {
        NumberHandling = JsonNumberHandling.AllowReadingFromString,
    };
}
