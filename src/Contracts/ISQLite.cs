/*
 * Contract returning a sqlite-net SQLiteConnection from one parameterless method.
 */
using SQLite;

namespace IxnoZa.Contracts
{
	public interface ISQLite
	{
		SQLiteConnection GetConnection();
	}
}
