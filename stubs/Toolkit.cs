// Stand-in for Pelrenor.UX.WPF.Toolkit: a transitioning host without animation, and a command that runs an action.
namespace Pelrenor.UX.WPF.Toolkit
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class UxtTransitioningContent : ContentControl
    {
    }

    public class RelayCommand : ICommand
    {
        private readonly Action execute;

        public RelayCommand(Action execute)
        {
            this.execute = execute;
        }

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
            execute();
        }
    }
}
