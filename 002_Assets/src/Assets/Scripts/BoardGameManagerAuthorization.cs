public partial class BoardGameManager
{
    public static class Authorization
    {
        /// <summary>
        /// Code zero, the value for an allowed action.
        /// </summary>
        public const int ACTION_ALLOWED = 0;
    }
}
