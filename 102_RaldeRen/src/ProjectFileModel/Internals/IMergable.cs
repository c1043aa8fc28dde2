/*
 * Declares the merge strategies and a merge contract that takes the right-hand object. The generic
 * interface adds a typed Merge beside the object overload.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    public enum MergeStrategy
    {
        PreferLeft,
        PreferRight,
        LeaveLeft,
        ForceRight,
        // Used by the project runtime (109).
        OnlyUseItemNameAndMergeProperties = 4,
    }

    public interface IMergable
    {
        object Merge(object rhObject, MergeStrategy strategy);
    }

    public interface IMergable<T>: IMergable
    {
        T Merge(T rhObject, MergeStrategy strategy);
    }

}
