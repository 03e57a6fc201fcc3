/*
 * Wraps one uri string, with no check that it is a well-formed URI.
 */
namespace IxnoZa.Model
{
    public class ImageUri
    {
        public string uri { get; set; }

    }
}
