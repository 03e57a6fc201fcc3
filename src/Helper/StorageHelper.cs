/*
 * Resolves IFileAccessHelper through DependencyService and returns its local path for the file
 * Directory.db3.
 */
using IxnoZa.Contracts;
using Xamarin.Forms;

namespace IxnoZa.Helper
{
	public static class StorageHelper
	{
		public static string GetLocalDBPath()
		{
			return DependencyService.Get<IFileAccessHelper>().GetLocalFilePath("Directory.db3");
		}
	}
}
