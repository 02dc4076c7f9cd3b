/*
 * Shares one ResourceManager for LVLanguage's resources, null until InitializeResourceManager
 * runs.
 */
using System.Resources;

namespace RaltaLia.Localization
{
	public class LVLanguage
	{
		public static ResourceManager ResourceManager;

		public static void InitializeResourceManager()
		{
			ResourceManager = new ResourceManager(typeof(LVLanguage));
		}
	}
}
