/*
 * Holds four strings for one currency entry. Rate is text, so callers must parse it before
 * arithmetic.
 */
using System.Net.Http;
using Xamarin.Forms;

namespace IxnoZa.Model
{
    public class ExchangeRate
    {
        public string Img { get; set; }

        public string Desc { get; set; }

        public string Code { get; set; }

        public string Rate { get; set; }
    }
}
