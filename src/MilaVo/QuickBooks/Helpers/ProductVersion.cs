/*
 * Returns the version number of the assembly holding this class, as text.
 */
using System;

namespace MilaVo.QuickBooks.Helpers
{
	public static class ProductVersion
	{
		public static string Get()
		{
			return System.Reflection.Assembly.GetAssembly( typeof( ProductVersion)).GetName().Version.ToString();
		}
	}
}
