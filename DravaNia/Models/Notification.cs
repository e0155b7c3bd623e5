/*
 * Holds one notification's date, index, text, image and document id, all as strings.
 */
using System;

namespace DravaNia.Models
{
   public class Notification
    {
        public string Date { get; set; }
        public string Index { get; set; }
        public string Text { get; set; }
        public string Image { get; set; }
        public string DocId { get; set; }
    }
}
