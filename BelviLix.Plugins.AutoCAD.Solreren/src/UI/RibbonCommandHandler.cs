/*
 * Command object for the ribbon buttons. It is always executable and never raises
 * CanExecuteChanged, since its add and remove are empty. Execute runs the pressed button's command
 * through the active document's command line.
 */
using System;
using System.Windows.Input;
using Autodesk.Windows;
using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Application;

namespace BelviLix.Plugins.AutoCAD.UI
{
    public class RibbonCommandHandler : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var button = parameter as RibbonButton;
            if (button != null)
            {
                // The trailing space ends the command name as Enter would. A parameter that is not
                // a RibbonButton does nothing.
                AcadApplication.DocumentManager.MdiActiveDocument.SendStringToExecute(button.CommandParameter + " ", true, false, true);
            }
        }
    }
}
