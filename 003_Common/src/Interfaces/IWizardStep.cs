using System;

namespace Interfaces
{
    /// <summary>
    /// перечень типов действий для перехода между шагами мастера
    /// </summary>
    public enum StepTypeEnum
    {
        /// <summary>
        /// Cancel is zero, so an unset step type reads as Cancel; Unspecified is 3.
        /// </summary>
        Cancel, Back, Next, Unspecified
    }

    /// <summary>
    /// Обработчик изменения состояния шага мастера
    /// </summary>
    public delegate void StatusEventHandler(object sender, StatusEventArgs args);

    /// <summary>
    /// Intarface of wizard step
    /// </summary>    
    public interface IWizardStep
    {
        #region Methods    

        void Initialize(StepsDictionary Steps);
        void Activate();
        /// <summary>
        /// Both out parameters must be assigned on every return path, including when the move is
        /// refused.
        /// </summary>
        bool Move(StepTypeEnum StepType, out string Error, out IWizardStep NextCurrentStep);

        #endregion

        #region Properties


        string CaptionText { get;}
        string CommentsText { get;}

        #endregion      

        /// <summary>
        /// Event: Вызывает гланый мастер для определения состояния действий (переход между шагами)
        /// </summary>
        event  StatusEventHandler StatusChanged;

        event EventHandler OnCancel;
    }
}
