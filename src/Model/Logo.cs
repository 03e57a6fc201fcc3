/*
 * Image entry with src, title and alt; BusinessApiDTO reads only the src of the first one.
 */
namespace IxnoZa.Model
{
    public class Logo
    {
        public string src { get; set; }
        public string title { get; set; }
        public string alt { get; set; }
    }
}
