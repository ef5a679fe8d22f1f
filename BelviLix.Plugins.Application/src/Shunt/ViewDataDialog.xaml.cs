/*
 * Window that shows a shunt's technical data as count, item and value rows beside a customer logo,
 * and copies those rows to the clipboard as tab-separated text. The constructor and the copy
 * handler make the same check for rows whose Count is empty. When every row has an empty Count,
 * the first grid column is collapsed and the copied text leaves out the Count column, so what is
 * shown and what is copied match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using BelviLix.Plugins.Models.Shunt;
using System.Windows.Controls;
using System.Drawing;
using Image = System.Drawing.Image;

namespace BelviLix.Plugins.Application.Shunt
{
    /// <summary>
    /// Interaction logic for ViewDataDialog.xaml
    /// </summary>
    public partial class ViewDataDialog : Window
    {
        public List<ProductInfoItem> ProductInfoList { get; private set; }

        public ViewDataDialog(string applicationName, Image customerLogo, List<ProductInfoItem> productInfoList)
        {
            InitializeComponent();
            this.Title = applicationName + " - Shunt technical data";
            this.ProductInfoList = productInfoList;
            this.listView.ItemsSource = this.ProductInfoList;
            
            // All also returns true for an empty list, so an empty list hides the first column
            // too.
            if (this.ProductInfoList.All(i => i.Count == string.Empty))
            {
                var gridView = this.listView.View as GridView;
                if (gridView != null)
                {
                    gridView.Columns[0].Width = 0;
                }
            }
            
            // Turns the System.Drawing image into a WPF ImageSource; if the result is not an
            // ImageSource, the logo source is set to null.
            var converter = new Welvidor.WPFAPI.Converters.ImageToImageSource();
            this.CustomerLogo.Source = converter.Convert(customerLogo, null, null, null) as System.Windows.Media.ImageSource;
        }

        private void CloseBtnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CopyToClipboardBtnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var sb = new StringBuilder();
                string format;
                if (this.ProductInfoList.All(i => i.Count == string.Empty))
                {
                    // For example, one row with an empty Count, Item "Flow" and Value "0.5"
                    // produces a header line "Item", tab, "Value", then "Flow", tab, "0.5", with
                    // each line ending in CR LF.
                    format = "{0}\t{1}\r\n";
                    sb.AppendFormat(format, "Item", "Value");
                    foreach (var info in this.ProductInfoList)
                    {
                        sb.AppendFormat(format, info.Item, info.Value);
                    }
                }
                else
                {
                    format = "{0}\t{1}\t{2}\r\n";
                    sb.AppendFormat(format, "Count", "Item", "Value");
                    foreach (var info in this.ProductInfoList)
                    {
                        sb.AppendFormat(format, info.Count, info.Item, info.Value);
                    }
                }

                Clipboard.SetText(sb.ToString());
                MessageBox.Show("Data copied to clipboard.", "Copy to clipboard", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Copy to clipboard", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
