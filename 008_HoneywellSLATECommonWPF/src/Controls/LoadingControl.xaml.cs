/*
 * Defines a user control with one bindable string property, Text, stored as a dependency property
 * that defaults to null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.SLATE.Common.WPF.Controls
{
    /// <summary>
    /// Interaction logic for LoadingControl.xaml
    /// </summary>
    public partial class LoadingControl : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof (string), typeof (LoadingControl),
            new PropertyMetadata(null));


        public LoadingControl()
        {
            InitializeComponent();
            // Pointing DataContext at the control itself lets its markup bind to Text, but it
            // replaces any DataContext inherited from a parent.
            DataContext = this;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
