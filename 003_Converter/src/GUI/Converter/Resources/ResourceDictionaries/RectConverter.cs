namespace Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converter to create a valid Rect object in the BindingGroup_ErrorTemplate from the width and height values of the parrent object. (TextBox)
    /// </summary>
    public class RectConverter : IMultiValueConverter
    {
        /// <summary>
        /// Creates a valid rect object from the width and height values of the parrent (TextBox).
        /// </summary>
        /// <param name="values">Height and Width values.</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2
                || values[0] == null
                || values[1] == null
                || values[0] == DependencyProperty.UnsetValue
                || values[1] == DependencyProperty.UnsetValue)
            {
                return new Rect(0, 0, 0, 0);
            }

            double width = (double)values[0];
            double height = (double)values[1];

            return new Rect(0, 0, width, height);
        }

        /// <summary>
        /// Dummy bindback.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
