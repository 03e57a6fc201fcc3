/*
 * Holds only an Advertisement_ID, the same int key that AdsBiz uses.
 */
namespace IxnoZa.Model
{
    public class InactiveAds
    {
        public int Advertisement_ID { get; set; }
    }
}
