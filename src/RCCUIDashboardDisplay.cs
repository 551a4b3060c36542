/*
 * Each frame, copies RPM, speed and gear from the sibling RCCDashboardInputs into three Text
 * labels, rounded to whole numbers.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RCCDashboardInputs))]
public class RCCUIDashboardDisplay : MonoBehaviour
{
    RCCDashboardInputs inputs;
    public Text RPMLabel;
    public Text KMHLabel;
    public Text GearLabel;

    void Start()
    {
        inputs = GetComponent<RCCDashboardInputs>();
    }

    void Update()
    {
        RPMLabel.text = inputs.RPM.ToString("0");

        KMHLabel.text = inputs.KMH.ToString("0");
        
        // Gear 0 shows as 1, and any negative gear shows as R.
        if (inputs.Gear >= 0)
            GearLabel.text = (inputs.Gear + 1).ToString("0");
        else
            GearLabel.text = "R";
    }
}
