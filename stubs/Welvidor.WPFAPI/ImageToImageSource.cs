// Stand-in for Welvidor's WPF API library: only the converter that the Shunt dialogs call.
using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Media.Imaging;

namespace Welvidor.WPFAPI.Converters
{
    public class ImageToImageSource
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var image = value as System.Drawing.Image;
            if (image == null)
            {
                return null;
            }

            var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            return bitmap;
        }
    }
}
