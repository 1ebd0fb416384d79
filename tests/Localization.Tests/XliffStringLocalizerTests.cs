using System.Globalization;
using _calvoNor.Localization.Xliff;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using SlideConverterManaged.XliffEnums;

namespace Localization.Tests
{
    public class XliffStringLocalizerTests
    {
        private static readonly CultureInfo English = new("en-US");
        private static readonly CultureInfo German = new("de-DE");

        // Set up as the Converter's App sets it up: the XLIFF files beside the program, in "Localization".
        private static IStringLocalizer<SHAREDRESOURCES> CreateLocalizer(bool useSourceIfNeedsReviewTranslation = false)
        {
            var services = new ServiceCollection();
            services.AddXliffStringLocalization(false, o =>
            {
                o.XliffResourcesRelPath = "Localization";
                o.UseSourceIfNeedsReviewTranslation = useSourceIfNeedsReviewTranslation;
            });
            return services.BuildServiceProvider().GetRequiredService<IStringLocalizer<SHAREDRESOURCES>>();
        }

        [Fact]
        public void ReturnsTheShippedStringOfEveryKey()
        {
            CultureInfo.CurrentUICulture = English;
            var localizer = CreateLocalizer();

            Assert.Equal("Opening slide...", localizer.GetString(SHAREDRESOURCES.E_CNV_INFO_OPENING_SLIDE).Value);
            Assert.All(Enum.GetValues<SHAREDRESOURCES>(), key => Assert.False(localizer.GetString(key).ResourceNotFound, key.ToString()));
        }

        [Fact]
        public void FormatsTheArguments()
        {
            CultureInfo.CurrentUICulture = English;
            var localizer = CreateLocalizer();

            Assert.Equal("DICOM study instance UID: 1.2.276.0.7230010", localizer._(SHAREDRESOURCES.E_CNV_INFO_DICOM_STUDY_INSTANCE_UID, "1.2.276.0.7230010").Value);
        }

        [Fact]
        public void ReturnsTheKeyItselfForAKeyItLacks()
        {
            CultureInfo.CurrentUICulture = English;
            var localizer = CreateLocalizer();

            var localized = localizer["E_CNV_NO_SUCH_KEY"];

            Assert.Equal("E_CNV_NO_SUCH_KEY", localized.Value);
            Assert.True(localized.ResourceNotFound);
        }

        [Fact]
        public void FollowsTheUiCultureWithFallbackToTheSourceLanguage()
        {
            var localizer = CreateLocalizer();

            CultureInfo.CurrentUICulture = German;
            Assert.Equal("Objektträger wird geöffnet...", localizer.GetString(SHAREDRESOURCES.E_CNV_INFO_OPENING_SLIDE).Value);
            Assert.Equal("DICOM-Studien-UID: 1.2.3", localizer.GetString(SHAREDRESOURCES.E_CNV_INFO_DICOM_STUDY_INSTANCE_UID, "1.2.3").Value);
            Assert.Equal("Writing parameters...", localizer.GetString(SHAREDRESOURCES.E_CNV_INFO_WRITING_PARAMETERS).Value);

            CultureInfo.CurrentUICulture = English;
            Assert.Equal("Opening slide...", localizer.GetString(SHAREDRESOURCES.E_CNV_INFO_OPENING_SLIDE).Value);
        }

        [Fact]
        public void WithCultureGivesALocalizerOfThatCulture()
        {
            CultureInfo.CurrentUICulture = English;
            var localizer = CreateLocalizer();

            var germanLocalizer = XliffStringLocalizer<SHAREDRESOURCES>.WithCulture(localizer, German);

            Assert.Equal("Objektträger wird geöffnet...", germanLocalizer.GetString(SHAREDRESOURCES.E_CNV_INFO_OPENING_SLIDE).Value);
            Assert.Equal("Opening slide...", localizer.GetString(SHAREDRESOURCES.E_CNV_INFO_OPENING_SLIDE).Value);
        }

        [Theory]
        [InlineData(false, "Parameter werden gelesen...")]
        [InlineData(true, "Reading parameters...")]
        public void UsesTheSourceOfATranslationNeedingReviewOnlyIfSetSo(bool useSourceIfNeedsReviewTranslation, string expected)
        {
            CultureInfo.CurrentUICulture = German;
            var localizer = CreateLocalizer(useSourceIfNeedsReviewTranslation);

            Assert.Equal(expected, localizer.GetString(SHAREDRESOURCES.E_CNV_INFO_READING_PARAMETERS).Value);
        }
    }
}
