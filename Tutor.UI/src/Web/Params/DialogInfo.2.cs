/*
 * Holds the title, body, both button labels and the cancel and confirm strings for a two-button
 * dialog.
 */
namespace Tutor.UI.Web.Params
{
  public class DialogInfo
  {
    public string Title { get; set; }
    public string Content { get; set; }
    public string CancelButtonText { get; set; }
    public string ConfirmButtonText { get; set; }
    public string OnCancel { get; set; }
    public string OnConfirm { get; set; }
  }
}
