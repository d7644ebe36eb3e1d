/*
 * One-way converter that maps an integer operation code to a BrivedorImageIndices value. Several
 * codes share one image, and every unlisted code, non-int value or null yields Backup.
 */
using System;
using System.Windows.Data;

namespace LanvaRen.Views.Converters
{
    internal class ImageIndexToOperationImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null and any non-int value skip the switch and reach the final Backup return.
            if (value != null && value is int) {

                if (value is int) {
                    // Codes are grouped by the image they share; for example, 1, 16, 21, 23, 25,
                    // 26 and 31 all give Restored, and 5, 20 and 41 give Renamed.
                    switch ((int)value) {
                        case 0:
                            return BrivedorImageIndices.Backup;
                        case 1:
                        case 16:
                        case 21:
                        case 23:
                        case 25:
                        case 26:
                        case 31:
                            return BrivedorImageIndices.Restored;
                        case 2:
                        case 10:
                        case 11:
                        case 17:
                        case 32:
                            return BrivedorImageIndices.Downloaded;
                        case 3:
                        case 18:
                        case 19:
                        case 22:
                        case 24:
                        case 27:
                        case 33:
                            return BrivedorImageIndices.Deleted;
                        case 4:
                            return BrivedorImageIndices.Moved;
                        case 5:
                        case 20:
                        case 41:
                            return BrivedorImageIndices.Renamed;
                        case 6:
                            return BrivedorImageIndices.Synced;
                        case 7:
                            return BrivedorImageIndices.Purged;
                        case 8:
                        case 28:
                            return BrivedorImageIndices.Upload;
                        case 9:
                            return BrivedorImageIndices.Canclled;
                        case 12:
                            return BrivedorImageIndices.Stale;
                        case 13:
                            return BrivedorImageIndices.ExprtLogs;
                        case 14:
                            return BrivedorImageIndices.Exported;
                        case 15:
                            return BrivedorImageIndices.LicenseChange;
                        // Codes that are not listed, such as 29, 30 or 34 to 40, and all negative
                        // values fall back to Backup, the same as code 0.
                        default:
                            return BrivedorImageIndices.Backup;
                    }
                }

            }
            return BrivedorImageIndices.Backup;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion back is not supported, so bindings that use this converter must be
            // one-way.
            throw new NotSupportedException();
        }
    }

}
