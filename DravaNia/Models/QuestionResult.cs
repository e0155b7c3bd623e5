/*
 * Holds the points accumulated, a result flag and the answer text for one question.
 */
namespace DravaNia.Models
{
    public class QuestionResult
    {
        public int PointsAccumulated { get; set; }
        public bool Result { get; set; }
        public string Answer { get; set; }
    }
}
