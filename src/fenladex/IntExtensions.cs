namespace fenladex
{
    public static class IntExtensions
    {
        /// <summary>
        /// Pads to two digits: 7 gives "07", 12 stays "12".
        /// </summary>
        public static string AddZero(this int value)
        {
            return value.ToString("00");
        }
    }
}
