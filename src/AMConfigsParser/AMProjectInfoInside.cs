/*
 * Holds project configuration as static fields shared within the assembly: languages, resolutions,
 * banner method and x/y position, orientation, quality presets with ram, level and texture-limit
 * values, and a _loaded flag.
 */
using System.Xml.Serialization;

namespace AMConfigsParser
{
	internal static class AMProjectInfoInside
	{
		public static string[] availableLanguages;
		public static string[] resolutions;
		public static string bannerMethod;
		public struct banPos
		{
			public string x;
			public string y;
		}
		public static banPos bannerPosition;
		public static string orientation;
		public struct CustomQualitySetting
		{
			public int ram;
			public int qualityLevel;
			public int masterTextureLimit;
		}
		public static CustomQualitySetting[] customQualitySettings;
		public static bool _loaded;
	}
}
