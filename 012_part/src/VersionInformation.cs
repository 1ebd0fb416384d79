/*
 * Holds build metadata as compile-time constants, plus two values computed once when the type
 * initializes: a numeric product version packed into a double and the parsed compile timestamp.
 * Every member is static, so callers read them without creating an instance.
 */
using System.Globalization;

namespace _calvoNor
{
    internal sealed class VersionInformation
    {
        public const string FileVersionInfo = "1.0.0.54292";
        public const string ProductVersionInfo = "1.0.0.250900";
        public const string Company = "CALVONOR Ltd.";
        public const string Copyright = "Copyright © 2001-2025 CALVONOR Ltd. All rights reserved.";

        /// <summary>
        /// Each string version part is paired with an int constant holding the same number, so a
        /// change to one needs the same change to the other.
        /// </summary>
        public const string _MajorVersion = "1";
        public const int _MajorVersionInt = 1;
        public const string _MinorVersion = "0";
        public const int _MinorVersionInt = 0;
        public const string _SprintVersion = "0";
        public const int _SprintVersionInt = 0;
        public const string _ServicePackVersion = "0";
        public const int _ServicePackVersionInt = 0;
        public const string _CompileDateYear = "2025";

        /// <summary>
        /// Each part is scaled into its own decimal band. With major 1, minor 0, sprint 0 and
        /// revision 250900, the sum is 1 + 0.00002509 = 1.00002509. Reading _RevisionFullInt before
        /// its declaration works because it is a const.
        /// </summary>
        public static readonly double ProductVersionDouble = 0D
                                                             + ((double)_MajorVersionInt * 1.0)
                                                             + ((double)_MinorVersionInt * 0.01)
                                                             + ((double)_SprintVersionInt * 0.0001)
                                                             + ((double)_RevisionFullInt * 0.0000000001);

        /// <summary>
        /// The "o" round-trip pattern with the invariant culture must match the literal exactly, or
        /// ParseExact throws and type initialization fails.
        /// </summary>
        public static readonly DateTime _CompileDateTime = DateTime.ParseExact(
        @"2025-10-20T06:45:50.7625775Z",
        "o",
        CultureInfo.InvariantCulture);

        public const string _ModuleName = @"calvoNor.Localization.Xliff";

        public const string _ApplicationName = @"calvoNor.Localization.Xliff";

        public const string _OEMShortName = @"CALVONOR";
        public const string _OEMLongName = @"CALVONOR Ltd.";
        public const string _CopyrightCompanyShortName = @"CALVONOR";
        public const string _CopyrightCompanyLongName = @"CALVONOR Ltd.";
        public const string _UserVersion = @"1.0.0";
        public const string _StabilityFlag = @"Sprint build";
        public const bool _StabilityIsRTM = false;
        public const string _BuildIndex = @"0";
        public const int _BuildIndexInt = 0;
        public const string _RevisionFull = @"250900";
        public const int _RevisionFullInt = 250900;
        public const string _RevisionMod = @"54292";
        public const int _RevisionModInt = 54292;
        public const string _Branch = @"^/modules/3dh_nugets/CaseManager/calvoNor.Localization.Xliff/trunk/src";
        public const string _CompileRoot = @"D:\Build\workspace\CaseManager\calvoNor.Localization.Xliff";

        /// <summary>
        /// The constructor is public but has no instance state to set up.
        /// </summary>
        public VersionInformation() { }
    }
}
