/*
 * Revit variant of the system selection dialog, with separate combo boxes and id properties for
 * the supply and return systems. OK requires a selection in both boxes before it closes with
 * DialogResult true. Cancel closes without setting DialogResult, so both ids stay null.
 */
using System.Collections.Generic;
using System.Windows;

namespace BelviLix.Plugins.Application.Shunt
{
    /// <summary>
    /// Interaction logic for SystemSelectionDialogRevit.xaml
    /// </summary>
    public partial class SystemSelectionDialogRevit : Window
    {
        public string SupplySystemId { get; private set; }
        public string ReturnSystemId { get; private set; }

        public SystemSelectionDialogRevit(string applicationName, List<BelviLixProjectSystem> heatingSystemsSupply, List<BelviLixProjectSystem> heatingSystemsReturn)
        {
            this.InitializeComponent();
            this.Title = applicationName + " - System selection";
            this.HeatingSystemsSupplyCombo.ItemsSource = heatingSystemsSupply;
            this.HeatingSystemsReturnCombo.ItemsSource = heatingSystemsReturn;
        }

        private void BtnOKClick(object sender, RoutedEventArgs e)
        {
            // A selection in only one box is not enough: the reminder is shown and the dialog
            // stays open.
            if (HeatingSystemsSupplyCombo.SelectedIndex >= 0 && HeatingSystemsReturnCombo.SelectedIndex >= 0)
            {
                var supply = HeatingSystemsSupplyCombo.SelectedItem as BelviLixProjectSystem;
                var returnSystem = HeatingSystemsReturnCombo.SelectedItem as BelviLixProjectSystem;
                // Each id is copied on its own, so an item that is not a BelviLixProjectSystem
                // leaves only its own id unset.
                if (supply != null)
                {
                    this.SupplySystemId = supply.ID;
                }

                if (returnSystem != null)
                {
                    this.ReturnSystemId = returnSystem.ID;
                }

                this.DialogResult = true;
                this.Close();
            }
            else
            {
                MessageBox.Show("Please the select the supply and return systems first.", "Systems for the primary circuit");
            }
        }
        
        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
