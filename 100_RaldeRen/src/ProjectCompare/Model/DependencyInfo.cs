namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Key of the dependency map: the full name of a compared element and its object type. Two keys
    /// with the same name and type are equal.
    /// </summary>
    public class DependencyInfo
    {
        public DependencyInfo(string fullName, CompareObjectType objectType)
        {
            this.FullName = fullName;
            this.ObjectType = objectType;
        }

        public string FullName { get; }

        public CompareObjectType ObjectType { get; }

        public override bool Equals(object obj)
        {
            return obj is DependencyInfo other && other.FullName == this.FullName && other.ObjectType == this.ObjectType;
        }

        public override int GetHashCode()
        {
            return (this.FullName?.GetHashCode() ?? 0) ^ this.ObjectType.GetHashCode();
        }
    }
}
