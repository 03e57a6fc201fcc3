namespace IxnoZa.View
{
    /// <summary>
    /// One category's businesses: the search results for that category alone.
    /// </summary>
    public class BusinessListPage : SearchPage
    {
        public BusinessListPage(string categoryID, string categoryName) : base("", 0, categoryID, "", categoryName, "")
        {
        }
    }
}
