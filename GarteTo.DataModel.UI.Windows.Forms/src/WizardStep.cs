/*
 * Pairs one wizard page control with its step status; the header title and text are read live from
 * whichever control is currently set, so replacing StepControl changes them.
 */
namespace GarteTo.DataModel.UI.Windows.Forms
{
    sealed class WizardStep
    {
        private StepControlBase stepControl;

        private StepStatus status;

        internal WizardStep(StepControlBase stepControlBase)
        {
            stepControl = stepControlBase;
        }

        internal StepControlBase StepControl
        {
            get
            {
                return stepControl;
            }
            set
            {
                stepControl = value;
            }
        }

        /// <summary>
        /// Reads through StepControl on every access, so it throws if the control has been set to
        /// null.
        /// </summary>
        internal string HeaderTitle
        {
            get
            {
                return StepControl.HeaderTitle;
            }
        }

        internal string HeaderText
        {
            get
            {
                return StepControl.HeaderText;
            }
        }

        /// <summary>
        /// The value is only stored; this type attaches no behaviour to status changes.
        /// </summary>
        internal StepStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
    }
}
