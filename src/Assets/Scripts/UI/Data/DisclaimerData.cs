/*
 * Data type for the disclaimer modal; it carries no values.
 */
namespace Assets.Scripts.UI.Data
{
    public class DisclaimerData : ModalData
    {

    }
}
