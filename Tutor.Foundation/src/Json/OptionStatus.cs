/*
 * State of one answer option: not chosen, chosen by the user, or marked as the right answer. The
 * other names are the spellings the quiz and comment controls use for the same states.
 */
namespace Tutor.Foundation.Json
{
    public enum OptionStatus
    {
        None = 0,
        Default = None,
        UNSELECTED = None,
        Selected = 1,
        Checked = Selected,
        Chosen = Selected,
        SELECTED = Selected,
        Right = 2
    }
}
