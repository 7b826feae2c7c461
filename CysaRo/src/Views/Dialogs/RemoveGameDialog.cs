namespace CysaRo.Views.Dialogs
{
    /// <summary>
    /// Asks whether to remove a game.
    /// </summary>
    public class RemoveGameDialog : QuestionDialog
    {
        public RemoveGameDialog() : base("RemoveGameQuestion")
        {
        }
    }
}
