/*
 * Rate holds one string per currency code, and CurrencyAPIResult wraps it with info, description
 * and a timestamp. Newtonsoft.Json matches JSON keys to these property names. A code missing from
 * the JSON stays null, and an extra code in the JSON is ignored.
 */
using Newtonsoft.Json;

namespace IxnoZa.Model
{
    public class Rate
    {
        /// <summary>
        /// Each rate is kept as text, so parse it before any arithmetic.
        /// </summary>
        public string USD { get; set; }

        public string ZAR { get; set; }

        public string NPR { get; set; }

        public string CNY { get; set; }

        public string CHF { get; set; }

        public string THB { get; set; }

        public string PKR { get; set; }

        public string KES { get; set; }

        public string EGP { get; set; }

        public string BDT { get; set; }

        public string LAK { get; set; }

        public string SAR { get; set; }

        public string IDR { get; set; }

        public string KHR { get; set; }

        public string SGD { get; set; }

        public string LKR { get; set; }

        public string NZD { get; set; }

        public string JPY { get; set; }

        public string CZK { get; set; }

        public string VND { get; set; }

        public string PHP { get; set; }

        public string KRW { get; set; }

        public string HKD { get; set; }

        public string BRL { get; set; }

        public string MYR { get; set; }

        public string RSD { get; set; }

        public string CAD { get; set; }

        public string GBP { get; set; }

        public string SEK { get; set; }

        public string NOK { get; set; }

        public string ILS { get; set; }

        public string DKK { get; set; }

        public string AUD { get; set; }

        public string RUB { get; set; }

        public string KWD { get; set; }

        public string INR { get; set; }

        public string BND { get; set; }

        public string EUR { get; set; }
    }

    /// <summary>
    /// Top-level shape of the currency response; its rates object is deserialized into a Rate.
    /// </summary>
    public class CurrencyAPIResult
    {
        public string info { get; set; }

        public string description { get; set; }

        /// <summary>
        /// timestamp is a double, so a JSON number with or without a fraction deserializes without
        /// error.
        /// </summary>
        public double timestamp { get; set; }

        /// <summary>
        /// rates stays null when the JSON has no rates object.
        /// </summary>
        public Rate rates { get; set; }
    }

}
