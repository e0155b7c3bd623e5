/*
 * Keeps one shared count of ended games in a static settable property.
 */
namespace LiveQuiz.Common
{
    public static class GameEndCounter
    {
        /// <summary>
        /// Starts at zero, and any caller can read or overwrite it.
        /// </summary>
        public static int GamesEnded { get; set; }
    }
}
