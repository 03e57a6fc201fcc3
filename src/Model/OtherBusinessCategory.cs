/*
 * Text/Value pair naming an extra category attached to a business.
 */
namespace IxnoZa.Model
{
    public class OtherBusinessCategory
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
