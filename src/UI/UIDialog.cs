namespace Fenratro.UI
{
    public class UIDialog
    {
        public UIDialogButton buttonConfirm;
    }
}
