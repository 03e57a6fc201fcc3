/*
 * Maps a file name to a local path; StorageHelper resolves it through DependencyService.
 */
namespace IxnoZa.Contracts
{
	public interface IFileAccessHelper
	{
		string GetLocalFilePath(string filename);
	}
}
