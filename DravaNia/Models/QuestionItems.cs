/*
 * Groups a quiz id with its list of questions; each question carries its id, text, options and its
 * number out of the total.
 */
using System.Collections.Generic;

namespace DravaNia.Models
{
    public class QuestionItems
    {
   public string QuizId { get; set; }
   public List<QuestionItem> Quiz { get; set; }
    }
   
    
    public class QuestionItem
    {
        public string DocId { get; set; }
        public string Question { get; set; }
        public List<string> Options { get; set; }
        public int TotalNoOfQuestions { get; set; }
        public int QuestionNumber { get; set; }
    }
}
