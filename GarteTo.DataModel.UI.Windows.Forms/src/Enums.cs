using System;
using GarteTo.DataModel.MsSql;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    /// <summary>
    /// None is declared last, so its implicit value is 4.
    /// </summary>
    internal enum ObjectStatus
	{
		Identical,
		Different,
		SourceOnly,
		TargetOnly,
        None
	}

    /// <summary>
    /// Successful is zero, so HasFlag always reports it; Finish equals Failure combined with
    /// Canceled, so test states by equality.
    /// </summary>
    [Flags]
    public enum StepStatus
    {
        /// <summary>
        /// The step has successfully performed.
        /// </summary>
        Successful = 0,

        /// <summary>
        /// Operation of the wizard step is failured.
        /// </summary>
        Failure = 1,
        /// <summary>
        /// Operation of the wizard step is canceled.
        /// </summary>
        Canceled = 2,

        /// <summary>
        /// Synchronization is finished.
        /// </summary>
        Finish = 3,
    }

    internal enum WizardAction
    {
        /// <summary>
        /// Initial state. User is given possibility to choose of action to be done.
        /// </summary>
        SaveSnapshot = 0,

        /// <summary>
        /// User follows the structure comparing.
        /// </summary>
        Compare = 1,
        
        /// <summary>
        /// User follows the synchronization process.
        /// </summary>
        Synchronize = 2,

        /// <summary>
        /// All steps are finished.
        /// </summary>
        Finish = 3
    }

    internal enum WizardMode
    {
        /// <summary>
        /// Initial state.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Wizard was started with parameters.
        /// </summary>
        PredefinedSettings = 1,

        /// <summary>
        /// User clicked the <b>Finish</b> button and has chosen the restart at once.
        /// </summary>
        Restart = 2,

        /// <summary>
        /// Synchronization is finished.
        /// </summary>
        Finish = 3
    }

    internal enum TypeProverki
    {
        SqlConnection = 0,
        Path = 1
    }

    /// <summary>
    /// Each button is its own bit, so several can be combined; Next is 0x08, not the value after
    /// Cancel.
    /// </summary>
    [Flags]
    internal enum StepControlButton
    {
        Back = 0x01,
        Next = 0x08,
        Cancel = 0x02,
        Finish = 0x04,
        Restart = 0x10
    }

    /// <summary>
    /// Matches the signature of IDataSource.Reverse, so that method can be passed directly.
    /// </summary>
    internal delegate Database ReverseProgress(IProgress reverseProgress);
}
