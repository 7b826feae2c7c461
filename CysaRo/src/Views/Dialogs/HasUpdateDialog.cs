namespace CysaRo.Views.Dialogs
{
    /// <summary>
    /// Asks whether to install a game's update.
    /// </summary>
    public class HasUpdateDialog : QuestionDialog
    {
        public HasUpdateDialog() : base("HasUpdateQuestion")
        {
        }
    }
}
