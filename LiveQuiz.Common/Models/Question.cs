/*
 * Holds a question's text, its list of options and the answer as a string.
 */
using System.Collections.Generic;

namespace LiveQuiz.Common.Models
{
    public class Question
    {
        public string QuestionText { get; set; }
        public List<string> Options { get; set; }
        public string Answer { get; set; }
    }
}
