/*
 * Data shapes for an instruction popup: a title and subtitle above a list of sections, each with a
 * header, description lines and an image address.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DravaNia.Models
{
    public class InstructionPopUpInfo
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public List<PopUpContentInfo> Contents { get; set; }
    }
    public class PopUpContentInfo
    {
        public string Header { get; set; }
        public ObservableCollection<string> Description { get; set; }
        public string ImageUrl { get; set; }
    }
}
