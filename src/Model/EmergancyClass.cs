/*
 * Holds four display strings, Logo, CodeEng, CodeMM and Img, and has no behaviour.
 */
using System.Net.Http;
using Xamarin.Forms;

namespace IxnoZa.Model
{
    public class EmergancyClass
    {
        public string Logo { get; set; }

        public string CodeEng { get; set; }

        public string CodeMM { get; set; }

        public string Img { get; set; }
    }
}
