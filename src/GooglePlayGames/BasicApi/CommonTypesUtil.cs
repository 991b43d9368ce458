namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Common utility methods for BasicApi's typess.
    /// </summary>
    public class CommonTypesUtil
    {
        /// <summary>
        /// Determines whether status code is considered a success.
        /// </summary>
        /// <returns><c>true</c> if the specified status code is a success; otherwise, <c>false</c>.</returns>
        /// <param name="status">Status code.</param>
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Only values above zero succeed. For example, SuccessWithStaleData (2) passes, while
            // 0 and every negative code fail.
            return ((int) status) > 0;
        }
    }
}
