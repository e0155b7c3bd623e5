namespace DravaNia.Models
{
    /// <summary>
    /// Named by QuizTiming's using static; nothing of it is used.
    /// </summary>
    public class Packet
    {
    }
}
