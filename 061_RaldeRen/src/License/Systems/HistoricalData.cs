/*
 * Shared archive settings for Alarms, Events and Trends. Value equality covers its five fields,
 * and subclasses extend it by calling the protected overload.
 */
namespace RaldeRen.License.Systems
{
    public class HistoricalData
    {
        public EnableOption DataVerification { get; set; }
        public EnableOption History { get; set; }
        public int? MaxFiles { get; set; }
        public int? MaxHistory { get; set; }
        public EnableOption Save { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requiring identical runtime types keeps equality symmetric between a base object and
            // a subclass object.
            if (obj.GetType() != GetType()) return false;
            return Equals((HistoricalData)obj);
        }
        public override int GetHashCode()
        {
            // Option values are cast to int before hashing. The hashed fields are the ones Equals
            // compares.
            return System.HashCode.Combine((int)History, MaxFiles, (int)Save, (int)DataVerification, MaxHistory);
        }

        protected bool Equals(HistoricalData other)
        {
            return History == other.History
                   && MaxFiles == other.MaxFiles
                   && Save == other.Save
                   && DataVerification == other.DataVerification
                   && MaxHistory == other.MaxHistory;
        }
    }
}
