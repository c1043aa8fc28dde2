/*
 * Holds serializer settings, here only whether empty collections are written.
 */
namespace RaldeRen.Xaml;

public class SerializationOptions
{
    public bool SerializeEmptyCollections { get; set; }
}
