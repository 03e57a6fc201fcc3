/*
 * Async contract that takes a number string and yields a bool result.
 */
using System.Threading.Tasks;

namespace IxnoZa.Contracts
{
	public interface IDialer
	{
		Task<bool> DialAsync(string number);
	}
}
