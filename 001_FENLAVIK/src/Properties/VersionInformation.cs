using System;
using System.Globalization;
using System.Linq;

namespace _calvoNor
{
	/// <summary>
	/// This file is managed by SVN, do not edit it by hand!
	/// </summary>
	internal sealed class VersionInformation
    {
		#region Constant version data
		/// <summary>
		/// Full version number for Windows File Manager, for the Resource File. Do not use this for any other place
		/// </summary>
		public const string FileVersionInfo = "3.1.0.57559";

		/// <summary>
		/// Full version number for Windows File Manager, for the Resource File. Do not use this for any other place
		/// </summary>
		public const string ProductVersionInfo = "3.1.0.254167";

		/// <summary>
		/// Company Attribute for Visual Studio File Generation
		/// </summary>
		public const string Company = "CALVONOR Ltd.";

		/// <summary>
		/// Copyright Attribute for Visual Studio File Generation
		/// </summary>
		public const string Copyright = "Copyright © 2001-2025 CALVONOR Ltd. All rights reserved.";

		/// <summary>
		/// Major Version Number to use for checking version of OCX and EXE files 
		/// </summary>
		public const string _MajorVersion = "3";

		/// <summary>
		/// Major Version Number to use for checking version of OCX and EXE files 
		/// </summary>
		public const int _MajorVersionInt = 3;

		/// <summary>
		/// Minor Version Number to use for checking version of OCX and EXE files 
		/// </summary>
		public const string _MinorVersion = "1";

		/// <summary>
		/// Minor Version Number to use for checking version of OCX and EXE files 
		/// </summary>
		public const int _MinorVersionInt = 1;

		/// <summary>
		/// Sprint Number to use for checking version of OCX and EXE files 
		/// </summary>
		public const string _SprintVersion = "0";

		/// <summary>
		/// Sprint Number to use for checking version of OCX and EXE files 
		/// </summary>
		public const int _SprintVersionInt = 0;

		/// <summary>
		/// ServicePack Number to use for checking version of OCX and EXE files 
		/// </summary>
		public const string _ServicePackVersion = "0";

		/// <summary>
		/// ServicePack Number to use for checking version of OCX and EXE files 
		/// </summary>
		public const int _ServicePackVersionInt = 0;

		/// <summary>
		/// Declarative compiling version extract. It is used only for documentation purposes. Should be in 4 digit format.
		/// </summary>
		public const string _CompileDateYear = "2025";

		/// <summary>
		/// Module name informations to use for Version checking
		/// </summary>
		public const string _ModuleName = "SlideMaster";

		/// <summary>
		/// Application name 
		/// </summary>
		public const string _ApplicationName = "SlideMaster";

		/// <summary>
		/// OEM name abbreviation to use for Version checking
		/// </summary>
		public const string _OEMShortName = "CALVONOR";

		/// <summary>
		/// Long OEM name to use for Version checking
		/// </summary>
		public const string _OEMLongName = "CALVONOR Ltd.";

		/// <summary>
		/// Copyright company name abbreviation to use in Copyright messages
		/// </summary>
		public const string _CopyrightCompanyShortName = "CALVONOR";

		/// <summary>
		/// Long copyright company name
		/// </summary>
		public const string _CopyrightCompanyLongName = "CALVONOR Ltd.";

		/// <summary>
		/// Bundled user format of version number. Can be used for citations and tiles of products
		/// </summary>
		public const string _UserVersion = "3.1.0";

		/// <summary>
		/// This is a flag of a version that sets if release candidate version or release version
		/// </summary>
		public const string _StabilityFlag = "RTM";

		/// <summary>
		/// Bool version of _StabilityFlag
		/// </summary>
		public const bool _StabilityIsRTM = true;

		/// <summary>
		/// Bundled full format of version number that is a combined out of the above values. This is the full version number that can be used in other Version infomration classes and modules.
		/// </summary>
		public const string _BuildIndex = "0";

		/// <summary>
		/// Bundled full format of version number that is a combined out of the above values. This is the full version number that can be used in other Version infomration classes and modules.
		/// </summary>
		public const int _BuildIndexInt = 0;

		/// <summary>
		/// This is conveyed from SVN. It hsows out the unique svn server tollower revision number.
		/// </summary>
		public const string _RevisionFull = "254167";

		/// <summary>
		/// This is conveyed from SVN. It hsows out the unique svn server tollower revision number.
		/// </summary>
		public const int _RevisionFullInt = 254167;

		/// <summary>
		/// This is conveyed from SVN. It hsows out the minimum revision number in the local sandbox.
		/// </summary>
		public const string _RevisionMod = "57559";

		/// <summary>
		/// This is conveyed from SVN. It hsows out the minimum revision number in the local sandbox.
		/// </summary>
		public const int _RevisionModInt = 57559;

		/// <summary>
		/// This is the SVN branch the code was compiled from.
		/// </summary>
		public const string _Branch = "^/modules/Converter/Releases/CNV_3.1_release";

		/// <summary>
		/// Name of the root folder of the source code
		/// </summary>
		public const string _CompileRoot = "D:\\Build\\workspace\\SlideMaster_CNV_3.1_release";
		#endregion

		#region Variable version data

		/// <summary>
		/// Major and minor and sprint version combined into double format. This is not to be used for checking matching versions, but rather useful for E-mail filters every developer can tune.
		/// </summary>
		public static readonly double ProductVersionDouble = int.Parse(_MajorVersion) + int.Parse(_MinorVersion) * 0.01 + int.Parse(_SprintVersion) * 0.0001 + int.Parse(_RevisionFull) * 0.0000000001;

		/// <summary>
		/// Compiling date and time of CompileDateTime attribute
		/// </summary>
		public static readonly DateTime _CompileDateTime = DateTime.ParseExact("2025-12-12T12:50:19.0221266Z", "o", CultureInfo.InvariantCulture);

		#endregion
  	}

}
