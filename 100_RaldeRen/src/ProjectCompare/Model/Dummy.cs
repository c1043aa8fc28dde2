/*
 * Offers one shared placeholder instance; the private constructor prevents creating any others.
 */
namespace RaldeRen.ProjectCompare.Model
{
    class Dummy
    {
        private Dummy() { }
        public static readonly Dummy Default = new Dummy();
    }
}
