/*
 * Holds a survey question with its option texts and chosen answer, and can wrap each option text
 * into a SingleItem.
 */
using System.Collections.Generic;

namespace DravaNia.Models
{
    public class SurveyQuestion
    {
        public string DocId { get; set; }
        public List<string> Options { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        public List<SingleItem> OptionsValue { get; set; }
        /// <summary>
        /// OptionsValue starts empty; Options stays null until assigned.
        /// </summary>
        public SurveyQuestion()
        {
            OptionsValue = new List<SingleItem>();
        }
        /// <summary>
        /// Appends rather than replaces, so a second call duplicates every option; Options must be
        /// set first or the loop throws a NullReferenceException.
        /// </summary>
        public void CopyOptions() 
        {
            foreach (var item in Options)
            {
                OptionsValue.Add(new SingleItem(item));
            }
        }
    }
    public class SingleItem
    {
        public string Value { get; set; }
        public SingleItem()
        {

        }
        /// <summary>
        /// Wraps one option text; the empty constructor leaves Value null.
        /// </summary>
        public SingleItem(string data)
        {
            Value = data;
        }
    }
}
