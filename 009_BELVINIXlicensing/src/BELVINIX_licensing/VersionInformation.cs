/*
 * Holds build, naming and version constants, keeping most numeric version parts as both strings
 * and ints. From the string parts it computes one double product version, built once when the
 * class is first used.
 */
using System;


namespace _calvoNor
{
    /// <summary>
    /// Summary description for Version Information.
    /// </summary>
    sealed internal class VersionInformation
    {
        /// <summary>
        /// Its last part equals _RevisionMod, while ProductVersionInfo ends with _RevisionFull.
        /// </summary>
        public const string FileVersionInfo = "2.5.0.20612";
        public const string ProductVersionInfo = "2.5.0.151684";
        public const string Company = "CALVONOR Ltd.";
        public const string Copyright = "Copyright © 2001-2021 CALVONOR Ltd. All rights reserved.";
        public const string _MajorVersion = "2";
        public const int _MajorVersionInt = 2;
        public const string _MinorVersion = "5";
        public const int _MinorVersionInt = 5;
        public const string _SprintVersion = "0";
        public const int _SprintVersionInt = 0;
        public const string _ServicePackVersion = "0";
        public const int _ServicePackVersionInt = 0;
        public const string _CompileDateYear = "2021";
        public const string _ModuleName = "SlideMaster";
        public const string _ApplicationName = "SlideMaster";
        public const string _OEMShortName = "CALVONOR";
        public const string _OEMLongName = "CALVONOR Ltd.";
        public const string _CopyrightCompanyShortName = "CALVONOR";
        public const string _CopyrightCompanyLongName = "CALVONOR Ltd.";
        public const string _UserVersion = "2.5";
        public const string _StabilityFlag = "RTM";
        public const string _BuildIndex = "0";
        public const int _BuildIndexInt = 0;
        public const string _RevisionFull = "151684";
        public const int _RevisionFullInt = 151684;
        public const string _RevisionMod = "20612";
        public const int _RevisionModInt = 20612;
        public const string _Branch = "^/modules/Converter/Releases/CNV_2.5_release";
        public const string _CompileRoot = "D:\\Build\\workspace\\SlideMaster_2.5";
        /// <summary>
        /// Packs the parts into decimal places. Here that gives 2*1.0 + 5*0.01 + 0*0.0001 +
        /// 151684*1e-10 = 2.0500151684. The parts stay apart only while minor and sprint are below
        /// 100 and the revision is below 1,000,000. The result is an inexact double. A non-numeric
        /// part would make Int32.Parse throw during type initialization.
        /// </summary>
        public static readonly double ProductVersionDouble =
            Int32.Parse(_MajorVersion) * 1.0 +
            Int32.Parse(_MinorVersion) * 0.01 +
            Int32.Parse(_SprintVersion) * 0.0001 +
            Int32.Parse(_RevisionFull) * 0.0000000001;
    }
}
