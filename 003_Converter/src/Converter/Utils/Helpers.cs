/*
 * Uses DropDownTemplate when GetVisualParent finds a ComboBoxItem above the container, meaning a
 * drop-down entry, and otherwise SelectedTemplate for the closed selection box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Converter
{
    public class ComboBoxItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? SelectedTemplate { get; set; }
        public DataTemplate? DropDownTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ComboBoxItem? cb = container.GetVisualParent<ComboBoxItem>();
            return (cb == null) ? SelectedTemplate:
                DropDownTemplate;
        }
    }
}
