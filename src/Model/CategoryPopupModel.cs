/*
 * Static fields hold the chosen category ID and name app-wide, starting as empty strings.
 */
namespace IxnoZa.Model
{
    class CategoryPopupModel
    {
        public static string selectedCategoryID = "";
        public static string selectedCategoryName = "";
    }
}
