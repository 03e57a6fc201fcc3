using System.Collections.ObjectModel;

namespace IxnoZa.Model
{
    /// <summary>
    /// A group of categories under one heading; CatCount is the heading's full count, shown even
    /// while it is collapsed.
    /// </summary>
    public class Heading : ObservableCollection<Categories>
    {
        public string Title { get; set; }
        public bool Expanded { get; set; }
        public int CatCount { get; set; }

        public string TitleWithItemCount
        {
            get
            {
                return Title + " (" + CatCount + ")";
            }
        }

        public Heading(string title, bool expanded)
        {
            Title = title;
            Expanded = expanded;
        }
    }
}
