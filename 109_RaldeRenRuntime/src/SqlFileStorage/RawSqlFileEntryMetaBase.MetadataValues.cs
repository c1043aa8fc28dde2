using System;
using System.Globalization;

namespace RaldeRen.Runtime.SqlFileStorage
{
    // The part of the metadata collection that the other file calls: metadata values are kept as
    // invariant text (dates round-trip).
    public abstract partial class RawSqlFileEntryMetaBase
    {
        protected partial class DbMetadataCollection
        {
            public void AddOrChange(string key, string value)
            {
                // A null value is not stored (the reader reads every value as text); the key is then
                // absent and reads back as its default.
                if (value == null)
                {
                    return;
                }

                this.AddOrUpdate(key, k => new DbMetadata { Key = k, Value = value }, (k, metadata) =>
                {
                    metadata.Value = value;
                    return metadata;
                });
            }

            public void AddOrChange<T>(string key, T value)
                where T : IConvertible
            {
                this.AddOrChange(key, value?.ToString(CultureInfo.InvariantCulture));
            }

            public void AddOrChange(string key, DateTimeOffset value)
            {
                this.AddOrChange(key, value.ToString("o", CultureInfo.InvariantCulture));
            }

            public void AddOrChange(string key, DateTimeOffset? value)
            {
                if (value == null)
                {
                    return;
                }

                this.AddOrChange(key, value.Value);
            }

            public T GetValueOrDefault<T>(string key)
            {
                return this.GetValueOrDefault(key, default(T));
            }
        }
    }
}
