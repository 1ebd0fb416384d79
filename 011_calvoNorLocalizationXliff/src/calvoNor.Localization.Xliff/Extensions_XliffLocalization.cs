/*
 * Registers XLIFF-backed string localization in a dependency injection container and binds
 * caller-supplied options to it.
 */
using System;
using _calvoNor.Localization;
using _calvoNor.Localization.Xliff;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Localization;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class LocalizationServiceCollectionEx
    {
        public static IServiceCollection AddXliffStringLocalization(this IServiceCollection services, bool addIStringLocalizerGlobalMapping, Action<XliffLocalizationOptions> setupAction)
        {
            if (services == null)
            {
                throw new ArgumentNullException(nameof(services));
            }

            if (setupAction == null)
            {
                throw new ArgumentNullException(nameof(setupAction));
            }

            services.AddOptions();
            // TryAdd leaves any factory or open-generic localizer that is already registered in
            // place, so calling this twice, or after other localization setup, keeps the first
            // registration.
            services.TryAddSingleton<IStringLocalizerFactory, XliffStringLocalizerFactory>();
            services.TryAddTransient(typeof(IStringLocalizer<>), typeof(StringLocalizer<>));

            // Configure only queues setupAction; it runs when the options are first resolved, not
            // here.
            services.Configure(setupAction);
            return services;
        }
    }
}
