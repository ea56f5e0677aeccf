/*
 * Wraps another ICommand held in a dependency property, so it can be declared as a Freezable
 * resource and bound, and forwards CanExecute, Execute and the wrapped command's CanExecuteChanged
 * notices. When the Command property changes, the callback unsubscribes from the old command and
 * subscribes to the new one. Only the current command's notices are relayed, with this wrapper as
 * the sender.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Pritelio.Atlanta.MVVM
{
    /// <summary>
    /// Reference:
    /// http://www.codeproject.com/Articles/146677/CommandReference-Click-to-Command?msg=3819826#xx3819826xx
    /// </summary>
    public class CommandReference : Freezable, ICommand
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof (ICommand), typeof (CommandReference),
                new PropertyMetadata(new PropertyChangedCallback(OnCommandChanged)));

        public ICommand Command
        {
            get { return (ICommand) GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public bool CanExecute(object parameter)
        {
            // With no command set, this reports false rather than throwing.
            return Command != null && Command.CanExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            Command.Execute(parameter);
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var commandReference = d as CommandReference;
            var oldValue = e.OldValue as ICommand;
            var newValue = e.NewValue as ICommand;
            if (oldValue != null)
            {
                oldValue.CanExecuteChanged -= commandReference.OnCommandCanExecuteChanged;
            }
            if (newValue != null)
            {
                newValue.CanExecuteChanged += commandReference.OnCommandCanExecuteChanged;
            }
        }

        private void OnCommandCanExecuteChanged(object sender, EventArgs e)
        {
            // The handler is copied first so that an unsubscribe between the null check and the
            // call cannot leave it null.
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            // Freezable calls this factory when it clones the wrapper.
            return new CommandReference();
        }
    }
}
