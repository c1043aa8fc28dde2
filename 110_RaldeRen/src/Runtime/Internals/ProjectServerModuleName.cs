namespace RaldeRen.Runtime.Internals
{
    /// <summary>
    /// The display name of a project server module, under which its trace groups are listed.
    /// </summary>
    public readonly struct ProjectServerModuleName
    {
        private readonly string name;

        private ProjectServerModuleName(string name)
        {
            this.name = name;
        }

        public static explicit operator ProjectServerModuleName(string name) => new ProjectServerModuleName(name);

        public static implicit operator string(ProjectServerModuleName moduleName) => moduleName.name;

        public override string ToString() => this.name;
    }
}
