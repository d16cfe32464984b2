using System;
using System.Threading;
using System.ComponentModel;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    /// <summary>
    /// Represents the methods with the progress parameters.
    /// </summary>
    internal interface IProgress 
	{
        /// <summary>
        /// Gets the progress widget kind currently used.
        /// </summary>
        /// <value>Current progress kind:
        /// <see cref="ProgressKind.ReverseSource">ReverseSource</see>,
        /// <see cref="ProgressKind.ReverseTarget">ReverseTarget</see>,
        /// <see cref="ProgressKind.ReverseSourceAndTarget"> ReverseSourceAndTarget</see>,
        /// <see cref="ProgressKind.UpdateTarget"> UpdateTarget</see></value>
        ProgressKind ProgressKind{get;}
        /// <summary>
        /// Indicates the process is started.
        /// </summary>
        /// <param name="loadFromFile">Flag indicates the database is being imported from the database file.</param>
		void Start(bool loadFromFile);

        /// <summary>
        /// Indicates the process is in progress.
        /// </summary>
        /// <param name="progressText">Progress text.</param>
        /// <param name="progressValue">Value of the reverse process.</param>
		void Progress(string progressText, int progressValue);

        /// <summary>
        /// Indicates the process is finished.
        /// </summary>
		void End();

        /// <summary>
        /// Gets the manual reset event used to wait while the asynchronous process is working.
        /// </summary>
        /// <value>The manual reset event used to wait the asynchronous process is finished or cancelled.</value>
        ManualResetEvent ManualResetEvent { get; }

        /// <summary>
        /// Gets the instance of the <see cref="BackgroundWorker"/> component .
        /// </summary>
        /// <value><see cref="BackgroundWorker"/> component exemplar.</value>
        BackgroundWorker BackgroundWorker { get; }
	}
}
