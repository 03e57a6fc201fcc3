namespace IxnoZa.Model
{
    /// <summary>
    /// Static fields share the current township selection across screens; an empty ID means none is
    /// chosen.
    /// </summary>
    class TownshipPopupModel
    {
        public static string selectedTownshipID = "";
        public static string selectedTownshipName = "";
    }
}
