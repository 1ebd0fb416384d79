/*
 * Lets XAML ask for a translated text by its RESOURCES key through App.ResourceLocalizer, and
 * refreshes the text when the app's culture override changes.
 */
using _calvoNor.Localization.Xliff.Xaml;
using System;

namespace Converter
{
    public class XamlLocalizerRESOURCES : XamlLocalizer<XliffEnums.RESOURCES>
    {
        public XamlLocalizerRESOURCES(XliffEnums.RESOURCES translationKey)
            : base(handler => App.AppCultureOverridePropertyChanged += handler, App.ResourceLocalizer, translationKey)
        { }

        /// <summary>
        /// The extra objects are passed to the base class with the key.
        /// </summary>
        public XamlLocalizerRESOURCES(XliffEnums.RESOURCES translationKey, params Object[] objects)
           : base(handler => App.AppCultureOverridePropertyChanged += handler, App.ResourceLocalizer, translationKey, objects)
        { }
    }
}
