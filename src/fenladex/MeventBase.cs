namespace fenladex
{
    /// <summary>
    /// Base of the events sent through MeventDispatcher.
    /// </summary>
    public class MeventBase
    {
    }
}
