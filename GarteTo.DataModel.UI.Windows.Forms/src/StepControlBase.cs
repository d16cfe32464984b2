using System;
using System.Windows.Forms;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Базовый класс шага мастера: заголовок, описание, кнопки и переходы.
	/// </summary>
	internal class StepControlBase : UserControl
	{
		internal virtual string HeaderTitle
		{
			get { return string.Empty; }
		}

		internal virtual string HeaderText
		{
			get { return string.Empty; }
		}

		internal virtual bool NeedOperationDescription
		{
			get { return false; }
		}

		internal virtual string OperationDescription
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// The buttons the wizard offers on this step.
		/// </summary>
		internal virtual StepControlButton Buttons
		{
			get { return StepControlButton.Back | StepControlButton.Next | StepControlButton.Cancel; }
		}

		/// <summary>
		/// Called each time the step is shown.
		/// </summary>
		internal virtual void Activate()
		{
		}

		/// <summary>
		/// Called on Next; the wizard moves on only when it returns true.
		/// </summary>
		internal virtual bool ActivateNext()
		{
			return true;
		}
	}
}
