/*
 * Stamina recharge popup. The left and right buttons change recharge_count within a cap, and OK
 * sends the request. Once a request is sent, sendPacket blocks every button, close included, for
 * the rest of this component's life.
 */
using UnityEngine;

public class UIActivity : MonoBehaviour
{
    private UILabel recharge_label;
    private short recharge_count = 0 ;

    private bool sendPacket;

    // Use this for initialization
    void Start()
    {
        Transform tween = transform.FindChild("Tween");
        recharge_label = tween.FindChild("Recharge_Label").GetComponent<UILabel>();
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    private void ClickClose()
    {
        if (sendPacket)
            return;
        OutGame._ui.DisableUI("UIActivity", false, true);
    }

    private void ClickOk()
    {
        // A count of zero sends nothing.
        if (recharge_count == 0 || sendPacket)
            return;
        sendPacket = true;
        OutGame._net.SendUserChargeStaminaRequest(recharge_count);
    }

    private void ClickLeft()
    {
        if (recharge_count == 0 || sendPacket)
            return;

        recharge_count--;
        recharge_label.text = recharge_count.ToString();
    }

    private void ClickRight()
    {
        // The cap keeps stamina plus count at or below 10. With stamina 7 the count can reach 3,
        // and at 3 the check 4 > 3 returns.
        if (sendPacket || recharge_count + 1 > 10 - Registry._playerInfo.stamina)
            return;
        recharge_count++;
        recharge_label.text = recharge_count.ToString();
    }
}
