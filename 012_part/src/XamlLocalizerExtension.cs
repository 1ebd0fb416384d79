/*
 * Builds a one-way WPF binding for XAML from an enum key and optional format arguments. Each
 * ProvideValue call creates a new XamlTranslationObject as the binding source, and the target
 * reads its Translation text from the string localizer. The given subscription callback receives
 * that object's handler once. When the handler fires, the object raises a change for Translation,
 * so the bound target re-reads the text for the current culture.
 */
using Microsoft.Extensions.Localization;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Markup;

namespace _calvoNor.Localization.Xliff.Xaml;

public class XamlLocalizer<T> : MarkupExtension where T : struct, Enum
{
    private readonly Action<PropertyChangedEventHandler> _subscribeToAppCultureChanged;
    private readonly IStringLocalizer<T> _localizer;
    private readonly T _translationKey;
    private readonly object[] _objects;

    public XamlLocalizer(Action<PropertyChangedEventHandler> subscribeToAppCultureChanged, IStringLocalizer<T> localizer, T translationKey, params object[] objects)
    {
        _subscribeToAppCultureChanged = subscribeToAppCultureChanged;
        _localizer = localizer;
        _translationKey = translationKey;
        _objects = objects;
    }

    public XamlLocalizer(Action<PropertyChangedEventHandler> subscribeToAppCultureChanged, IStringLocalizer<T> localizer, T translationKey)
    {
        _subscribeToAppCultureChanged = subscribeToAppCultureChanged;
        _localizer = localizer;
        _translationKey = translationKey;
        _objects = null;
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        Binding binding = new(nameof(XamlTranslationObject<T>.Translation));

        // A null or empty argument array means a plain lookup by key; otherwise the arguments are
        // passed on for formatting.
        var xamlTranslationObject = (_objects?.Length ?? 0) == 0
            ? Activator.CreateInstance(typeof(XamlTranslationObject<>).MakeGenericType(typeof(T)), _subscribeToAppCultureChanged, _localizer, _translationKey)
            : Activator.CreateInstance(typeof(XamlTranslationObject<>).MakeGenericType(typeof(T)), _subscribeToAppCultureChanged, _localizer, _translationKey, _objects);

        if (xamlTranslationObject == null)
        {
            throw new Exception("Cannot create XamlTranslationObject<T> instance!");
        }

        binding.Source = xamlTranslationObject;

        // OneWay lets change notifications update the target while never writing back to the
        // read-only Translation property.
        binding.Mode = BindingMode.OneWay;

        return binding.ProvideValue(serviceProvider);
    }
}

public class XamlTranslationObject<T> : INotifyPropertyChanged where T : struct, Enum
{
    public event PropertyChangedEventHandler? PropertyChanged;

    private readonly IStringLocalizer<T> _localizer;
    private readonly T _translationKey;
    private readonly object[] _objects;

    public XamlTranslationObject(Action<PropertyChangedEventHandler> subscribeToAppCultureChanged, IStringLocalizer<T> localizer, T translationKey, params object[] objects)
    {
        _localizer = localizer;
        _translationKey = translationKey;
        _objects = objects;

        // The callback decides when the handler fires; this object never unsubscribes it.
        subscribeToAppCultureChanged(App_AppCultureOverridePropertyChanged);
    }

    private void App_AppCultureOverridePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Any notification from the sender, whatever property it names, is reported as a
        // Translation change.
        PropertyChanged?.Invoke(this, new(nameof(Translation)));
    }

    /// <summary>
    /// The enum member's name is the resource key, so a member Greeting looks up "Greeting"; with
    /// arguments the localizer formats the found string with them.
    /// </summary>
    public string Translation => _objects is not null && _objects.Length > 0
      ? _localizer.GetString(_translationKey.ToString(), _objects)
      : _localizer.GetString(_translationKey.ToString());

    public T Key => _translationKey;

    public override string ToString()
      => Translation;

    public static implicit operator string(XamlTranslationObject<T> translation) => translation.Translation;
}
