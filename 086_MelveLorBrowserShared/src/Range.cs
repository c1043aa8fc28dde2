namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// One dimension of an array (Min to Max) with the index that counts through it.
    /// </summary>
    public class Range
    {
        public int Min;
        public int Max;
        public int Counter;
    }
}
