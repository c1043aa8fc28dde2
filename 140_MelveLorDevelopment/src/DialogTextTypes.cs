namespace MelveLor.Development
{
    /// <summary>
    /// Which texts the studio's text selection dialog offers.
    /// </summary>
    public enum DialogTextTypes
    {
        DIALOGTEXT_ALL = 0,
        ALL = DIALOGTEXT_ALL,
        MultiLanguageText = 1,
        Alarm = 2,
        Local = 3,
        UserParams = 4,
        UnitLanguageText = 5,
        Hint = 6,
        MyText = 7,
        TextVar = 8,
    }
}
