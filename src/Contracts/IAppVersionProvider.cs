/*
 * Contract with one read-only string property, AppVersion, and no implementation.
 */
namespace IxnoZa.Contracts
{
	public interface IAppVersionProvider
	{
		string AppVersion{ get;}
	}
}
