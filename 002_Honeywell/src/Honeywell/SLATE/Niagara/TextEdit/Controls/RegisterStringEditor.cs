/*
 * A text-editing control that exposes DesignerText and DefaultText for binding. It raises
 * TextChanged from TextBoxBase_OnTextChanged. It also offers a Reset command that copies
 * DefaultText into DesignerText.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.CommandWpf;

namespace Honeywell.SLATE.Niagara.TextEdit.Controls
{
    /// <summary>
    /// Interaction logic for RegisterStringEditor.xaml
    /// </summary>
    public partial class RegisterStringEditor : UserControl
    {
        //Dependency Property
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "DesignerText", typeof(string), typeof(RegisterStringEditor), new PropertyMetadata(""));

        /// <summary>
        /// Both properties default to an empty string, so Reset starts disabled until one of them
        /// changes.
        /// </summary>
        public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.Register(
            "DefaultText", typeof(string), typeof(RegisterStringEditor), new PropertyMetadata(""));

        public RegisterStringEditor()
        {
            InitializeComponent();

            // Scoping the DataContext to the inner root lets the XAML bind to this control's own
            // properties without replacing the DataContext the control inherits from its parent.
            LayoutRoot.DataContext = this;
        }

        public string DesignerText
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }

        public event EventHandler TextChanged;

        protected virtual void OnTextChanged()
        {
            var handler = TextChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            OnTextChanged();
        }

        private RelayCommand _reset;
        public RelayCommand Reset
        {
            get
            {
                // The command is created on first access and cached. It is enabled only while the
                // texts differ: with DefaultText "Auto" and DesignerText "Manual" it is enabled,
                // and running it sets DesignerText to "Auto", which disables it.
                return _reset ??
                    (_reset = new RelayCommand(() => DesignerText = DefaultText, () => DesignerText != DefaultText, false));
            }
        }
    }
}
