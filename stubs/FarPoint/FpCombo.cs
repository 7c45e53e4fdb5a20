// Replaces FarPoint.Win.FpCombo, the control that edits a combo cell of a FarPoint Spread sheet: handlers of
// FpSpread.ComboDropDown cast EditorNotifyEventArgs.EditingControl to it and set ListControl. Written from the callers only.
using System;
using System.Windows.Forms;

namespace FarPoint.Win
{
    /// <summary>The editor of a combo cell, a Windows Forms grid combo editor.</summary>
    public class FpCombo : DataGridViewComboBoxEditingControl
    {
        private Control listControl;

        /// <summary>
        /// The control that shows the drop-down list. The list is drawn by the combo itself, so a control given here
        /// lends its colours to the list.
        /// </summary>
        public Control ListControl
        {
            get { return listControl; }
            set
            {
                listControl = value;
                if (value != null)
                {
                    BackColor = value.BackColor;
                    ForeColor = value.ForeColor;
                }
            }
        }
    }
}
