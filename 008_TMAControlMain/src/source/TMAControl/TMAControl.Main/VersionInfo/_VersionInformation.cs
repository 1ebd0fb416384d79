using System;
using System.Globalization;

namespace _calvoNor
{
    /// <summary> The class is used to check the program state and version </summary>
    internal sealed class VersionInformation
    {
        /// <summary> The complete file version information: <see cref="_MajorVersion"/> .. <see cref="_RevisionMod"/>. </summary>
        public const string FileVersionInfo = "3.7.0.32394";

        /// <summary> The complete product version information: <see cref="_MajorVersion"/> .. <see cref="_SprintVersion"/>. </summary>
        public const string ProductVersionInfo = "3.7.0.229002";
        public static readonly double ProductVersionDouble = int.Parse(_MajorVersion) * 1.0 + int.Parse(_MinorVersion) * 0.01 + int.Parse(_SprintVersion) * 0.0001 + int.Parse(_RevisionFull) * 0.0000000001;

        /// <summary> The company information. </summary>
        public const string Company = "CALVONOR Ltd.";

        #region VERSION_INFORMATION CONSTANTS

        /// <summary> The copyright information. </summary>
        public const string Copyright = "Copyright © 2001-2025 CALVONOR Ltd. All rights reserved.";

        /// <summary> The major version number as a string. </summary>
        public const string _MajorVersion = "3";
        /// <summary> The major version number as an integer. </summary>
        public const int _MajorVersionInt = 3;
        /// <summary> The minor version number as a string. </summary>
        public const string _MinorVersion = "7";
        /// <summary> The minor version number as an integer. </summary>
        public const int _MinorVersionInt = 7;
        /// <summary> The sprint version number as a string. </summary>
        public const string _SprintVersion = "0";
        /// <summary> The sprint version number as an integer. </summary>
        public const int _SprintVersionInt = 0;
        /// <summary> The service pack number as a string. </summary>
        public const string _ServicePackVersion = "0";
        /// <summary> The service pack number as an integer. </summary>
        public const int _ServicePackVersionInt = 0;
        /// <summary> The year of release. </summary>
        public const string _CompileDateYear = "2025";

        /// <summary> The module name part of FILEINFO usually divided by "_". </summary>
        public const string _ModuleName = "TMAControl";
        /// <summary> The product name. </summary>
        public const string _ApplicationName = "TMA Control";
        /// <summary> The OEM name in file info 8 character short version. </summary>
        public const string _OEMShortName = "CALVONOR";
        /// <summary> The OEM company name. </summary>
        public const string _OEMLongName = "CALVONOR Ltd.";
        /// <summary> The company name - short version. </summary>
        public const string _CopyrightCompanyShortName = "CALVONOR";
        /// <summary> The company name - full version. </summary>
        public const string _CopyrightCompanyLongName = "CALVONOR Ltd.";
        /// <summary> The beta or alfa version. </summary>
        public const string _UserVersion = "3.7";
        /// <summary> The stability flag (suffix). Alpha|Beta2|RC4. </summary>
        public const string _StabilityFlag = "Alpha";
        /// <summary> Status. When <see cref="_StabilityFlag"/> is RC, it may be RTM. </summary>
        public const bool _StabilityIsRTM = false;

        /// <summary> The 0-99 build index. </summary>
        public const string _BuildIndex = "0";
        public const int _BuildIndexInt = 0;

        /// <summary> The full revision - for file originator. </summary>
        public const string _RevisionFull = "229002";
        public const int _RevisionFullInt = 229002;
        /// <summary> The modified revision - for modification. </summary>
        public const string _RevisionMod = "32394";
        public const int _RevisionModInt = 32394;
        /// <summary> The branch of origin. </summary>
        public const string _Branch = "^/modules/Monster/trunk";
        /// <summary> The build root. </summary>
        public const string _CompileRoot = "D:\\Build\\TMAControl\\TMA_Control_3.7";

        #endregion // Constants
        
        #region Build timestamp for any C# project

        /// <summary> The compile date - related to project making. This is NOT a zero time date! </summary>
        public static readonly DateTime _CompileDateTime = DateTime.ParseExact("2025-01-22T13:40:30.5738203Z", "o", CultureInfo.InvariantCulture);

        #endregion
    }
}
