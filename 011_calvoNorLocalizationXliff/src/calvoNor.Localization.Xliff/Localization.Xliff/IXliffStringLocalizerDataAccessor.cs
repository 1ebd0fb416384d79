using System;
using _calvoNor.Localization;

namespace _calvoNor.Localization.Xliff
{
    /// <summary>
    /// Gives access to the data an <see cref="XliffStringLocalizer{T}"/> was created from, so that a copy of it can be
    /// created for another culture (see <see cref="XliffStringLocalizer{T}.WithCulture"/>).
    /// </summary>
    public interface IXliffStringLocalizerDataAccessor
    {
        IXliffTranslationDictionaryCachedFactory XliffTranslationDictionaryCachedFactory { get; }

        StringLocalizerResourcePath ResourcePath { get; }
    }
}
