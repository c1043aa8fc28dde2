namespace RaldeRen.Provider
{
    /// <summary>
    /// Whether a user of the user management may log on.
    /// </summary>
    public enum UserState
    {
        Active,
        Inactive,
    }
}
