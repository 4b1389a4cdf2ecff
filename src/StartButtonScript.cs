/*
 * Mission popup start button: plays a click, then starts the parent mission.
 */
using UnityEngine;

public class StartButtonScript : UIElement
{
    public override void Click()
    {
        SoundEffects.instance.playSound(SoundEffects.instance.buttonClick);
        GetComponentInParent<MissionObjectScript>().startMission();
    }

}
