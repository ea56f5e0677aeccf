/*
 * A KeyBinding with a bindable CommandBinding dependency property whose change callback copies
 * each new value into the base Command, so a key's command can be supplied through data binding.
 */
using System.Windows;
using System.Windows.Input;

namespace Pritelio.Atlanta.MVVM
{
    public class RelayKeyBinding : KeyBinding
    {
        public static readonly DependencyProperty CommandBindingProperty = DependencyProperty.Register("CommandBinding",
            typeof (ICommand), typeof (RelayKeyBinding),
            new UIPropertyMetadata(null, CommandBinding_Changed));

        public ICommand CommandBinding
        {
            get { return (ICommand) GetValue(CommandBindingProperty); }
            set { SetValue(CommandBindingProperty, value); }
        }

        private static void CommandBinding_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var keyBinding = (RelayKeyBinding) d;
            // A null new value clears Command as well.
            keyBinding.Command = (ICommand) e.NewValue;
        }
    }
}
