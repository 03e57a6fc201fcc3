/*
 * Menu choices; declaration order fixes the values, Home 0 through Version 4.
 */
using System;

namespace IxnoZa
{
	public enum MenuType
	{
		Home,
		AddListing,
		OurVerticals,
		About,
		Version
	}
}
