/*
 * Holds build and version data as constants, mostly in paired string and integer forms. When the
 * type is first used, it also computes two static values from them: a single comparable number for
 * the product version and the parsed compile timestamp.
 */
using System;
using System.Globalization;

namespace _calvoNor
{
	internal sealed class VersionInformation
	{
		public const string FileVersionInfo = "3.1.0.57559";
		public const string ProductVersionInfo = "3.1.0.254167";
		public const string Company = "CALVONOR Ltd.";
		public const string Copyright = "Copyright © 2001-2025 CALVONOR Ltd. All rights reserved.";
		/// <summary>
		/// ProductVersionDouble parses these string forms, not the matching int constants, so each
		/// pair must be kept in step.
		/// </summary>
		public const string _MajorVersion = "3";
		public const int _MajorVersionInt = 3;
		public const string _MinorVersion = "1";
		public const int _MinorVersionInt = 1;
		public const string _SprintVersion = "0";
		public const int _SprintVersionInt = 0;
		public const string _ServicePackVersion = "0";
		public const int _ServicePackVersionInt = 0;
		public const string _CompileDateYear = "2025";
		public const string _ModuleName = "SlideMaster";
		public const string _ApplicationName = "SlideMaster";
		public const string _OEMShortName = "CALVONOR";
		public const string _OEMLongName = "CALVONOR Ltd.";
		public const string _CopyrightCompanyShortName = "CALVONOR";
		public const string _CopyrightCompanyLongName = "CALVONOR Ltd.";
		public const string _UserVersion = "3.1.0";
		public const string _StabilityFlag = "RTM";
		public const bool _StabilityIsRTM = true;
		public const string _BuildIndex = "0";
		public const int _BuildIndexInt = 0;
		public const string _RevisionFull = "254167";
		public const int _RevisionFullInt = 254167;
		public const string _RevisionMod = "57559";
		public const int _RevisionModInt = 57559;
		public const string _Branch = "^/modules/Converter/Releases/CNV_3.1_release";
		public const string _CompileRoot = "D:\\Build\\workspace\\SlideMaster_CNV_3.1_release";

		/// <summary>
		/// Packs major, minor, sprint and full revision into one double so versions compare
		/// numerically: 3 + 1×0.01 + 0×0.0001 + 254167×1e-10 = 3.0100254167. The parts stay
		/// separate only while minor and sprint stay below 100 and the revision below one million.
		/// </summary>
		public static readonly double ProductVersionDouble =
			int.Parse(_MajorVersion) * 1d +
			int.Parse(_MinorVersion) * 0.01 +
			int.Parse(_SprintVersion) * 0.0001 +
			int.Parse(_RevisionFull) * 1e-10;

		/// <summary>
		/// The round-trip "o" format with invariant culture makes parsing independent of the
		/// machine's locale; a malformed string would throw during type initialisation.
		/// </summary>
		public static readonly DateTime _CompileDateTime =
			DateTime.ParseExact("2025-12-12T12:50:19.0221266Z", "o", CultureInfo.InvariantCulture);
	}
}
