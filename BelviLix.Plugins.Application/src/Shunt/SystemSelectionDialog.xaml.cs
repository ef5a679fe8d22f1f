/*
 * Modal WPF dialog that lists heating systems in one combo box and returns the id of the chosen
 * system. OK will not close until an item is selected. Cancel closes without setting DialogResult,
 * which leaves the id null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.Application.Shunt
{
    /// <summary>
    /// Interaction logic for SystemSelectionDialog.xaml
    /// </summary>
    public partial class SystemSelectionDialog : Window
    {
        public string SupplyAndReturnSystemId { get; private set; }

        public SystemSelectionDialog(string applicationName, List<BelviLixProjectSystem> heatingSystems)
        {
            this.InitializeComponent();
            this.Title = applicationName + " - System selection";
            this.BelviLixHeatingSystemsCombo.ItemsSource = heatingSystems;
        }

        private void BtnOKClick(object sender, RoutedEventArgs e)
        {
            if (BelviLixHeatingSystemsCombo.SelectedIndex >= 0)
            {
                var selected = BelviLixHeatingSystemsCombo.SelectedItem as BelviLixProjectSystem;
                if (selected != null)
                {
                    // If the selected item is not a BelviLixProjectSystem, the id stays unset but
                    // the dialog still reports true.
                    this.SupplyAndReturnSystemId = selected.ID;
                }

                this.DialogResult = true;
                this.Close();
            }
            else
            {
                MessageBox.Show("Please the select BelviLix system first.", "System for primary circuit");
            }
        }
        
        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
