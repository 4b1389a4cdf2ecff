/*
 * Map marker for one level. The GameObject's name is parsed as the level id, and that Level's
 * place, name, country and description fill the text meshes. startMission hides the popup and
 * loads the level's scene through MenuUIController.
 */
using UnityEngine;

public class MissionObjectScript : MonoBehaviour
{

    private int levelId;

    public GameObject popupObject;
    public TextMesh iconTitle;
    public TextMesh popupTitle;
    public TextMesh placeName;
    public TextMesh popupStory;

    private Level levelObject;

    // Use this for initialization
    void Start()
    {
        // On a failed parse, TryParse sets levelId to 0, so a non-numeric name shows level 0.
        int.TryParse(gameObject.name, out levelId);

        levelObject = Levels.instance.getByIndex(levelId);

        iconTitle.text = levelObject.place;
        popupTitle.text = levelObject.name;
        placeName.text = levelObject.place + ", " + levelObject.country;
        popupStory.text = levelObject.description;


    }

    public void startMission()
    {
        togglePopup();
        MenuUIController.openGame(levelObject.scene, levelId);
    }

    public void togglePopup()
    {
        if (popupObject.activeSelf)
        {
            popupObject.SetActive(false);
        }
        else
        {
            popupObject.SetActive(true);
        }
    }

    public GameObject getPopupGameObject()
    {
        return popupObject;
    }

    
}
