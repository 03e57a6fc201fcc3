using System;

namespace IxnoZa.Model
{
    /// <summary>
    /// URL may be null; BusinessApiDTO reads its length without checking.
    /// </summary>
    public class Website
    {
        public string Type { get; set; }
        public string URL { get; set; }
    }
}
