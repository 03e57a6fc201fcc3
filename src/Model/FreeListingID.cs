/*
 * Wraps a single integer id, fitting a JSON object with one id field.
 */
namespace IxnoZa.Model
{
    public class FreeListingID
    {
        public int id { get; set; }
    }
}
