using System;

namespace IxnoZa.Model
{
    /// <summary>
    /// URL may be null; BusinessApiDTO counts a null first URL as no website.
    /// </summary>
    public class Website
    {
        public string Type { get; set; }
        public string URL { get; set; }
    }
}
