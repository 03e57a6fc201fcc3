/*
 * Two void alert methods, long and short, each taking a message string.
 */
namespace IxnoZa.Contracts
{
	public interface IMessage
	{
		void LongAlert(string message);
		void ShortAlert(string message);
	}
}
