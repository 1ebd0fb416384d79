namespace _calvoNor {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// Version Information Information.
    /// </summary>
    internal sealed class VersionInformation {

        /// <summary>
        /// File version Constant Information.
        /// </summary>
        public const string FileVersionInfo = "3.1.0.57559";

        /// <summary>
        /// Constant string for product version.
        /// </summary>
        public const string ProductVersionInfo = "3.1.0.254167";

        /// <summary>
        /// Holds product version in a double for easy comparison.
        /// </summary>
        public static readonly double ProductVersionDouble = _MajorVersionInt * 1 + _MinorVersionInt * 0.01 + _ServicePackVersionInt * 0.0001 + _RevisionFullInt * 0.0000000001;

        /// <summary>
        /// Company name.
        /// </summary>
        public const string Company = "CALVONOR Ltd.";

        /// <summary>
        /// Copyright string.
        /// </summary>
        public const string Copyright = "Copyright © 2001-2025 CALVONOR Ltd. All rights reserved.";

        #region Internal version numbers, do not change!
        //
        // These fields are for internal purposes, the values here MUST NOT BE CHANGED!
        //

        /// <summary>
        /// Major Version.
        /// </summary>
        public const string _MajorVersion               = "3";

        /// <summary>
        /// Major Version int.
        /// </summary>
        public const int    _MajorVersionInt            = 3;

        /// <summary>
        /// Minor Version.
        /// </summary>
        public const string _MinorVersion               = "1";

        /// <summary>
        /// Minor Version int.
        /// </summary>
        public const int    _MinorVersionInt            = 1;

        /// <summary>
        /// Sprint Version.
        /// </summary>
        public const string _SprintVersion              = "0";

        /// <summary>
        /// Sprint Version int.
        /// </summary>
        public const int    _SprintVersionInt           = 0;

        /// <summary>
        /// Service pack Version.
        /// </summary>
        public const string _ServicePackVersion         = "0";

        /// <summary>
        /// Service pack Version int.
        /// </summary>
        public const int    _ServicePackVersionInt      = 0;

        /// <summary>
        /// Year when compilation was done.
        /// </summary>
        public const string _CompileDateYear            = "2025";

        /// <summary>
        /// Internal name of the module.
        /// </summary>
        public const string _ModuleName                 = "SlideMaster";

        /// <summary>
        /// Application name.
        /// </summary>
        public const string _ApplicationName            = "SlideMaster";

        /// <summary>
        /// OEMshortName
        /// </summary>
        public const string _OEMShortName               = "CALVONOR";

        /// <summary>
        /// OEM long name.
        /// </summary>
        public const string _OEMLongName                = "CALVONOR Ltd.";

        /// <summary>
        /// Copyright Company short name.
        /// </summary>
        public const string _CopyrightCompanyShortName  = "CALVONOR";

        /// <summary>
        /// Copyright Company long name.
        /// </summary>
        public const string _CopyrightCompanyLongName   = "CALVONOR Ltd.";

        /// <summary>
        /// User version.
        /// </summary>
        public const string _UserVersion                = "3.1.0";

        /// <summary>
        /// Stability flag.
        /// </summary>
        public const string _StabilityFlag              = "RTM";

        /// <summary>
        /// Candidate product - this version marked as "can take to production".
        /// </summary>
        public const bool _StabilityIsRTM               = true;

        /// <summary>
        /// Build index.
        /// </summary>
        public const string _BuildIndex                 = "0";

        /// <summary>
        /// Build index int.
        /// </summary>
        public const int _BuildIndexInt                 = 0;

        /// <summary>
        /// Sprint Revision - Full.
        /// </summary>
        public const string _RevisionFull             = "254167";

        /// <summary>
        /// Sprint Revision int - Full.
        /// </summary>
        public const int    _RevisionFullInt          = 254167;

        /// <summary>
        /// Sprint Revision - Modified.
        /// </summary>
        public const string _RevisionMod             = "57559";

        /// <summary>
        /// Sprint Revision int - Modified.
        /// </summary>
        public const int    _RevisionModInt          = 57559;

        /// <summary>
        /// SVN branch.
        /// </summary>
        public const string _Branch                     = "^/modules/Converter/Releases/CNV_3.1_release";


        /// <summary>
        /// Date of product compile.
        /// </summary>
        public static readonly DateTime _CompileDateTime = DateTime.ParseExact("2025-12-12T12:50:19.0221266Z", "o", CultureInfo.InvariantCulture);

        /// <summary>
        /// The root of compilation.
        /// </summary>
        public const string _CompileRoot             = "D:\\Build\\workspace\\SlideMaster_CNV_3.1_release";
        #endregion
    }
}
