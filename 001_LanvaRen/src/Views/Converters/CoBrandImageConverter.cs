/*
 * Multi-value converter that picks an icon image from the integer converter parameter. For 1 and 2
 * it uses image files beside the executable on a co-brand product and named DrawingImage resources
 * otherwise. Any other value uses the common drawing resource. The bound values are not read, so
 * the result depends only on the parameter and Util.IsCoBrandProduct. Any exception falls back to
 * the common drawing resource.
 */
using GarviNix.Utility;
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LanvaRen.Views.Converters
{
    public class CobrandImageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try {
                string exePath = AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar;
                bool isCoBrand = Util.IsCoBrandProduct;
                int cobrandConverterType = 0;
                if (parameter is not null) {
                    // A parameter that is not a boxed int, such as a string from XAML, makes this
                    // cast throw, and the catch then returns the common drawing.
                    cobrandConverterType = (int)parameter;
                }
                if (cobrandConverterType == 1) { //Tray Icon
                    if (isCoBrand) {
                        string iconPath = @"images\form_icon.ico";
                        // Co-brand images are loaded by file path under the application base
                        // directory, here images\form_icon.ico.
                        return new BitmapImage(new Uri(Path.Combine(exePath, iconPath)));
                    }
                    else {
                        // Each call builds a fresh ResourceDictionary from the pack URI. When the
                        // key is absent the converter returns null and the target shows no image.
                        ResourceDictionary drawingStyles = new();
                        drawingStyles.Source = new Uri("pack://application:,,,/LanvaRen;component/Views/Styles/Drawing Styles/CommonDrawingStyles.xaml");
                        string key = "BrivedorIconDrawingImage";
                        if (drawingStyles.Contains(key)) {
                            return (DrawingImage)drawingStyles[key];
                        }
                        return null;
                    }

                }
                else if (cobrandConverterType == 2) { //Notification Title
                    if (isCoBrand) {
                        string iconPath = @"images\preference_logo.png";
                        return new BitmapImage(new Uri(Path.Combine(exePath, iconPath)));
                    }
                    else {
                        ResourceDictionary drawingStyles = new();
                        // This branch loads its dictionary through a pack URI that names a
                        // different assembly from the other branches.
                        drawingStyles.Source = new Uri("pack://application:,,,/zallania;component/Views/Resources/DrawingStyles/TrayDrawingStyles.xaml");
                        string key = "BriveDor_Logo_notificationDrawingImage";
                        if (drawingStyles.Contains(key)) {
                            return (DrawingImage)drawingStyles[key];
                        }
                        return null;
                    }
                }
                else { //Default App Icon
                    ResourceDictionary drawingStyles = new();
                    drawingStyles.Source = new Uri("pack://application:,,,/LanvaRen;component/Views/Styles/Drawing Styles/CommonDrawingStyles.xaml");
                    string key = "BrivedorIconDrawingImage";
                    if (drawingStyles.Contains(key)) {
                        return (DrawingImage)drawingStyles[key];
                    }
                    return null;
                }
            }
            catch (Exception) {
                // The fallback loads the same dictionary outside any try, so a failure here
                // propagates to the binding.
                ResourceDictionary drawingStyles = new();
                drawingStyles.Source = new Uri("pack://application:,,,/LanvaRen;component/Views/Styles/Drawing Styles/CommonDrawingStyles.xaml");
                string key = "BrivedorIconDrawingImage";
                if (drawingStyles.Contains(key)) {
                    return (DrawingImage)drawingStyles[key];
                }
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
