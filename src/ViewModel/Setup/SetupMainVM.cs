/*
 * Backs the setup screen with three Prism commands, each taking the calling UserControl as its
 * parameter and bound to its own handler method. A private CloseWindow helper hides a given
 * control and ignores null, matching the helper in the main screen view model.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.View;

namespace MainModule.ViewModel.Setup
{
    public class SetupMainVM : BindableBase
    {
        /// <summary>
        /// Command parameters are typed as UserControl, so the XAML binding must pass the view, or
        /// null, as CommandParameter.
        /// </summary>
        public ICommand MainCommand { get; private set; }
        public ICommand ItemPriceCommand { get; private set; }
        public ICommand EmployeeCommand { get; private set; }
       

        public SetupMainVM()
        {
            MainCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnMain);
            ItemPriceCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnItemPriceChange);
            EmployeeCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnEmployeeSetup);
           
        }

        

        

        public void OnMain(UserControl userControl)
        {
            
        }

        public void OnItemPriceChange(UserControl userControl)
        {
           
        }

        public void OnEmployeeSetup(UserControl userControl)
        {
            
        }

        #region general method
        /// <summary>
        /// Hides the control but does not remove it from its parent; a null argument is skipped.
        /// </summary>
        private void CloseWindow(UserControl userControl)
        {
            if (userControl != null)
            {
                
                userControl.Visibility = Visibility.Hidden;
            }


        }
        #endregion
    }
}
