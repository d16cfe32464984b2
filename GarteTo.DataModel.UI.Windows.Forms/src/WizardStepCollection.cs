using System.Collections.Generic;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Шаги мастера; первый шаг - выбор действия, последний - завершение.
	/// </summary>
	internal sealed class WizardStepCollection
	{
		private readonly List<WizardStep> steps = new List<WizardStep>();

		internal WizardStep this[int index]
		{
			get { return this.steps[index]; }
		}

		internal int Count
		{
			get { return this.steps.Count; }
		}

		internal void Add(WizardStep step)
		{
			this.steps.Add(step);
		}

		internal void Insert(int index, WizardStep step)
		{
			this.steps.Insert(index, step);
		}

		internal void RemoveAt(int index)
		{
			this.steps.RemoveAt(index);
		}

		/// <summary>
		/// Compares by equality: Successful is zero and Finish combines Failure and Canceled.
		/// </summary>
		internal bool HasStepsWithStatus(StepStatus status)
		{
			return this.steps.Exists(step => step.Status == status);
		}

		/// <summary>
		/// Marks every step successful again; without keepSteps only the first and the last step stay.
		/// </summary>
		internal void PrepareForNewWork(bool keepSteps)
		{
			while (!keepSteps && this.steps.Count > 2)
			{
				this.steps.RemoveAt(1);
			}

			foreach (WizardStep step in this.steps)
			{
				step.Status = StepStatus.Successful;
			}
		}
	}
}
