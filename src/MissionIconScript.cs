/*
 * Pulsing map icon for a mission. Every frame it shrinks and darkens, then grows and brightens,
 * reversing direction at a fixed scale range. A click pans the menu camera to the icon, closes the
 * other mission popups and toggles this icon's popup.
 */
using UnityEngine;

public class MissionIconScript : UIElement
{

    MeshRenderer iconMeshRenderer;
    Transform iconTransform;
    Color startColor;
    Vector3 startScale;
    /// <summary>
    /// Scale amplitude on each side of the start scale; at the base step of 0.0002 a swing takes
    /// about 25 frames.
    /// </summary>
    private float range = 0.005f;
    private float changeValue = 0.0002f;
    /// <summary>
    /// Colour step multiplier: 0.0002 × 30 gives 0.006 per channel per frame.
    /// </summary>
    private int colorChangeParam = 30;
    private bool toDown = true;

    void Start()
    {
        StartForAnimation();
    }

    void Update()
    {
        UpdateForAnimation();
    }

    public override void Click()
    {
        Camera.main.gameObject.GetComponent<MenuUIController>()
            .setIconClickPosition(new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z));
        MissionObjectScript mos = GetComponentInParent<MissionObjectScript>();
        MenuUIController.closeAllPopups(mos.getPopupGameObject());
        mos.togglePopup();
        SoundEffects.instance.playSound(SoundEffects.instance.buttonClick);
    }

    void StartForAnimation()
    {
        startScale = transform.localScale;
        iconMeshRenderer = GetComponent<MeshRenderer>();
        iconTransform = GetComponent<Transform>();
        startColor = iconMeshRenderer.material.color;
        // Randomises the step by ±10% (0.00018 to 0.00022), so neighbouring icons drift out of
        // phase.
        changeValue = Random.Range(changeValue - changeValue*0.1f, changeValue + changeValue*0.1f);
    }

    void UpdateForAnimation()
    {
        if (toDown)
        {
            // The steps are per frame rather than per second, so the pulse speed depends on the
            // frame rate; the y scale is pinned to 1.
            iconTransform.localScale = new Vector3(iconTransform.localScale.x - changeValue, 1, iconTransform.localScale.z - changeValue);
            // The three-argument Color constructor sets alpha to 1.
            iconMeshRenderer.material.color = new Color(iconMeshRenderer.material.color.r - changeValue*colorChangeParam, iconMeshRenderer.material.color.g - changeValue*colorChangeParam, iconMeshRenderer.material.color.b - changeValue*colorChangeParam);
            // The direction also flips if the x scale drops below zero.
            if (iconTransform.localScale.x < startScale.x - range || iconTransform.localScale.x < 0) toDown = false;
        }
        else
        {
            iconTransform.localScale = new Vector3(iconTransform.localScale.x + changeValue, 1, iconTransform.localScale.z + changeValue);
            iconMeshRenderer.material.color = new Color(iconMeshRenderer.material.color.r + changeValue*colorChangeParam, iconMeshRenderer.material.color.g + changeValue*colorChangeParam, iconMeshRenderer.material.color.b + changeValue*colorChangeParam);
            if (iconTransform.localScale.x > startScale.x + range) toDown = true;
        }
    }
}
