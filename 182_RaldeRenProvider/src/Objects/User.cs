namespace RaldeRen.Provider
{
    /// <summary>
    /// User of a project, as its system hands it out.
    /// </summary>
    public class User
    {
        public string Name { get; set; }

        public string Code { get; set; }

        public string Comment { get; set; }

        public string FullName { get; set; }

        public string EncryptedPassword { get; set; }

        public UserState State { get; set; }
    }
}
