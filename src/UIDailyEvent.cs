/*
 * Runs a daily reward roulette with eight segments and a seven-day progress gauge. Awake finds the
 * wheel, spin button, gauge, popup and eight item slots, then labels the slots from the Registry
 * roulette table. ClickSpin starts a fast looping rotation and asks the lobby stage to send the
 * daily request. StopSpin, given the winning segment, then lets Update wind the wheel down and
 * stop it on that segment, and EndSpin shows the reward popup.
 */
using UnityEngine;

public class UIDailyEvent : MonoBehaviour 
{
    const int maxRewardItem = 8;
    const float deltaTime = 2.0f;

    Transform _circinus;
    UITweenRotation uiTweenRotation;
    bool stop;
    BoxCollider colSpinBtn;
    int stopIndex;
    UISprite sprDayGauge;
    GameObject rewardPopup;
    UILabel rewardPopupLabel;
    UISprite[] itemSprite = new UISprite[maxRewardItem];
    UILabel[] itemLabel = new UILabel[maxRewardItem];
    float startTime;
    /// <summary>
    /// Centre angle of each segment: there are eight 45-degree segments offset by half a segment,
    /// so index k sits at 22.5 + 45k.
    /// </summary>
    float[] degree = { 22.5f, 67.5f, 112.5f, 157.5f, 202.5f, 247.5f, 292.5f, 337.5f };
    /// <summary>
    /// Gauge fill for days 1 to 7; SetDay reads entry day - 1, so day must be 1–7.
    /// </summary>
    float[] dayGauge = { 0.13f, 0.27f, 0.415f, 0.55f, 0.695f, 0.835f, 1.0f };
    Vector3 defaultTo = new Vector3(0, 0, 360);

    void Awake()
    {
        Transform[] components = GetComponentsInChildren<Transform>();
        foreach (Transform component in components)
        {
            if (component.gameObject.name == "Circinus")
            {
                _circinus = component.transform;
                uiTweenRotation = component.GetComponent<UITweenRotation>();
            }
            else if (component.gameObject.name == "But_Spin")
            {
                colSpinBtn = component.collider as BoxCollider;
            }
            else if (component.gameObject.name == "Gauge_bg")
            {
                sprDayGauge = component.GetComponent<UISprite>();
            }
            else if (component.gameObject.name == "RewardPopup")
            {
                rewardPopup = component.gameObject;
                rewardPopupLabel = component.transform.FindChild("Label").GetComponent<UILabel>();
                rewardPopup.SetActive(false);
            }
            else if (component.gameObject.name == "Circinus_bg")
            {
                for (int i = 0; i < maxRewardItem; i++)
                {
                    // The item slots are the children Item0 to Item7 of Circinus_bg, and each has
                    // a child named Label.
                    itemSprite[i] = component.transform.FindChild(string.Format("Item{0}", i)).GetComponent<UISprite>();
                    itemLabel[i] = itemSprite[i].transform.FindChild("Label").GetComponent<UILabel>();
                }
            }
        }

        SettingItem();
    }

    void SettingItem()
    {
        foreach (var item in Registry._roulette._roulette_info)
        {
            RouletteItem htInfo = item.Value;
            // Table indices are 1-based, so _index 1 fills Item0, and only values 1–8 fit the
            // arrays.
            int clientIndex = htInfo._index - 1;
            itemSprite[clientIndex].spriteName = htInfo._icon;
            itemLabel[clientIndex].text = htInfo._value.ToString();
        }
    }

    void Update()
    { 
        // For deltaTime seconds after StopSpin the wheel keeps its fast spin. startTime is 0 until
        // the first StopSpin, so this hold does not apply before then.
        if (startTime != 0 && Time.time - startTime < deltaTime)
            return;

        if (stop)
        {
            // After the hold, the loop duration grows from 0.5 by each frame's time, so about 1.5
            // seconds of frames pass before it reaches deltaTime.
            uiTweenRotation.duration += Time.deltaTime;

            if (uiTweenRotation.duration >= deltaTime)
            { 
                // The spin ends only when the whole-degree part of the wheel's angle equals that
                // of the target. For stopIndex 2 the target is 112, so any z in [112, 113) stops
                // it.
                if ((int)degree[stopIndex] == (int)GetEulerAngles().z)
                {
                    uiTweenRotation.enabled = false;
                    EndSpin();
                }
            }
        }
    }

    public void SetDay(int day)
    {
        sprDayGauge.fillAmount = dayGauge[day - 1];
    }

    Vector3 GetEulerAngles()
    {
        return _circinus.localRotation.eulerAngles;
    }

    void EndSpin()
    {
        stop = false;
        rewardPopup.SetActive(true);
        rewardPopupLabel.text = Registry._uitext._uitext_info[15]._text;
    }

    void ClickClose()
    {
        OutGame._ui.DisableUI("UIDaily", false, true);
        OutGame._net.SendSetMailBoxRequest();
    }

    void ClickSpin()
    {
        // The spin button's collider is disabled so a second spin cannot start. stop is cleared so
        // Update does not wind down until StopSpin arrives.
        uiTweenRotation.enabled = true; 
        uiTweenRotation.style = UITweener.Style.Loop;
        uiTweenRotation.from = Vector3.zero;
        uiTweenRotation.to = defaultTo;
        uiTweenRotation.duration = 0.5f;
        uiTweenRotation.ResetToBeginning();
        colSpinBtn.enabled = false;
        stop = false;
        StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
        stageLobby.SendDaily();
    }

    public void StopSpin(int index)
    {
        stopIndex = index;
        stop = true;
        startTime = Time.time;
    }
}
