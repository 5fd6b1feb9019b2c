/*
 * Disclaimer modal; it has no values to show, so UpdateValues does nothing.
 */
using Assets.Scripts.UI.Data;

namespace Assets.Scripts.UI.Modals
{
    public class DisclaimerModal : Modal<DisclaimerData>
    {
        public override void UpdateValues(DisclaimerData valuesData)
        {

        }

    }
}
