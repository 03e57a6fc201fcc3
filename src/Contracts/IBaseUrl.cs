/*
 * Contract with one parameterless method that returns a base URL string.
 */
namespace IxnoZa.Contracts
{
	public interface IBaseUrl
	{
		string Get();
	}
}
