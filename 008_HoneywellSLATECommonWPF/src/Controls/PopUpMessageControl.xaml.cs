/*
 * Defines SaveCloseControl, a user control with two bindable command properties,
 * FirstButtonCommand and SecondButtonCommand, stored as dependency properties that default to
 * null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.SLATE.Common.WPF.Controls
{
    public partial class SaveCloseControl : UserControl
    {
        /// <summary>
        /// The registered name must match the wrapper property name so that XAML and bindings
        /// resolve to the same dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstButtonCommandProperty = DependencyProperty.Register("FirstButtonCommand",
            typeof(System.Windows.Input.ICommand), typeof(SaveCloseControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SecondButtonCommandProperty = DependencyProperty.Register("SecondButtonCommand",
            typeof(System.Windows.Input.ICommand), typeof(SaveCloseControl), new PropertyMetadata(null));

        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue because bindings and XAML bypass it.
        /// </summary>
        public System.Windows.Input.ICommand FirstButtonCommand
        {
            get { return (System.Windows.Input.ICommand) GetValue(FirstButtonCommandProperty); }
            set { SetValue(FirstButtonCommandProperty, value); }
        }

        public System.Windows.Input.ICommand SecondButtonCommand
        {
            get { return (System.Windows.Input.ICommand) GetValue(SecondButtonCommandProperty); }
            set { SetValue(SecondButtonCommandProperty, value); }
        }

        public SaveCloseControl()
        {
            // InitializeComponent loads the control's markup and must run before any element
            // defined there is used.
            InitializeComponent();
        }
    }
}
