/*
 * Tracks, per user id, whether the no-minus option is on; each new instance starts enabled.
 */
namespace LiveQuiz.Common.Game;

public class NoMinusStatus
{
    public NoMinusStatus(string userId)
    {
        UserId = userId;
        Enabled = true;
    }

    public bool Enabled { get; set; }

    public string UserId { get; set; }
}
