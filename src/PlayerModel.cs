/*
 * PlayerModel is a lazily created singleton over PlayerPrefs. It stores the achieved level count,
 * per-level passed flags under "isLevelPassed_" plus the id, and a sensitivity setting.
 */
using UnityEngine;

public class PlayerModel
{
    private static PlayerModel _instance;
    private int achievedLevel;

    private PlayerModel()
    {

        // GetInt returns 0 for a missing key, so the first construction resets the achieved level
        // and sets sensitivity to "Normal".
        if (PlayerPrefs.GetInt("player_first_run") == 0)
        {
            setAchievedLevel(0);
            PlayerPrefs.SetInt("player_first_run", 1);
            setSensetivity("Normal");
        }
    }

    public static int unlockNextLevelsNumber = 3;

    public static PlayerModel instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerModel();
            }

            return _instance;
        }
    }

    public bool isLevelPassed(int levelId)
    {
        // A negative id counts as passed.
        if (levelId < 0)
        {
            return true;
        }
        if (PlayerPrefs.GetInt("isLevelPassed_" + levelId) > 0)
        {
            return true;
        }
        return false;
    }

    public void setLevelPassed(int levelId)
    {
        PlayerPrefs.SetInt("isLevelPassed_" + levelId, 1);
    }

    public int getAchievedLevel()
    {
        // A cached value of 0 or less triggers a re-read from PlayerPrefs on every call.
        if (achievedLevel <= 0)
        {
            achievedLevel = PlayerPrefs.GetInt("player_level");
        }
        return achievedLevel;
    }

    public void setAchievedLevel(int number)
    {
        achievedLevel = number;
        PlayerPrefs.SetInt("player_level", achievedLevel);
    }

    public string getSensetivity()
    {
        return PlayerPrefs.GetString("sensetivity");
    }

    public void setSensetivity(string type)
    {
        PlayerPrefs.SetString("sensetivity", type);
    }
}
