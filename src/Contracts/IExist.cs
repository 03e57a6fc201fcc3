/*
 * Contract with one parameterless void method, Close_App, that returns nothing.
 */
namespace IxnoZa.Contracts
{
	public interface IExist
	{
		void Close_App();
	}
}
