/*
 * Level is a plain data record for one mission. Levels is a lazily created singleton catalogue
 * whose private constructor builds a fixed list of levels. Each level is stored twice: once keyed
 * by name, and once as an id-to-name entry, so getByIndex resolves an id through both maps. Ids
 * are given in build order starting at 0. Levels also tracks a current level id that is persisted
 * in PlayerPrefs under "Level".
 */
using System.Collections.Generic;
using UnityEngine;

public class Level
{
    public int id;
    public string name;
    public string description;
    public string hintMessage;
    public string place;
    public string country;
    /// <summary>
    /// Not set by the first three entries, which therefore keep the int default 0; entries that set
    /// it use ids from this same list.
    /// </summary>
    public int unlockerLevelId;
    /// <summary>
    /// GameManager.awakeGame matches this against "defence", "battle" and "attack" to choose the
    /// goal handler.
    /// </summary>
    public string goalType;
    /// <summary>
    /// Scene name that MissionObjectScript passes to MenuUIController.openGame for loading.
    /// </summary>
    public string scene;
    public Vector3 startPosition;
    public Vector3 startRotation;
    /// <summary>
    /// killsCount and headshotsCount are read by KillType, where 0 disables that win condition; no
    /// entry below sets them.
    /// </summary>
    public int killsCount;
    public int headshotsCount;
    /// <summary>
    /// Left at 0 for attack and battle entries, which GameManager.isTimeTrackerNeeded reads as no
    /// timer.
    /// </summary>
    public float gameDuration;
    /// <summary>
    /// Defaults to 1; only "Sahara Attack" raises it.
    /// </summary>
    public int flagsCount = 1;

    /// <summary>
    /// Only these six fields come from the constructor; the rest are assigned after construction.
    /// </summary>
    public Level(int id, string name, string goalType, string scene, string place, string country)
    {
        this.id = id;
        this.name = name;
        this.goalType = goalType;
        this.scene = scene;
        this.place = place;
        this.country = country;
    }
}

public class Levels
{
    private static Levels _instance;

    public static Levels instance
    {
        get {
            if (_instance == null)
            {
                _instance = new Levels();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Static, and separate from GameManager's current level; it only mirrors the PlayerPrefs
    /// "Level" key.
    /// </summary>
    private static int currentLevelID;
    /// <summary>
    /// Dictionary.Add throws ArgumentException on a duplicate key, so level names and ids must stay
    /// unique across the blocks below.
    /// </summary>
    private Dictionary<string, Level> levels = new Dictionary<string, Level>();
    private Dictionary<int, string> levelNameMap = new Dictionary<int, string>();

    private Levels()
    {
        // Runs before the catalogue is filled and depends only on PlayerPrefs.
        setupCurrentLevel();

        Level levelObject;
        string levelName;
        // Each block adds its level to both maps and then increments this counter, so an id equals
        // the level's position: 0 through 13 for the 14 entries.
        int levelID = 0;

        // Id 0.
        levelName = "Asia front";
        levelObject = new Level(levelID, levelName, "attack", "winter", "Himalayas", "Nepal");
        levelObject.description = "Attack enemy base in mountains";
        levelObject.hintMessage = "Find and capture enemy flag";
        levelObject.startPosition = new Vector3(-203,36.5f,57);
        levelObject.startRotation = new Vector3(0, -23, 0);
        levelNameMap.Add(levelID, levelName);
        levels.Add(levelName, levelObject);
        levelID++;

        levelName = "Germany defence";
        levelObject = new Level(levelID, levelName, "defence", "terrain", "Munich", "Germany");
        levelObject.description = "Defend our position";
        levelObject.hintMessage = "Stay alive before help from our forces";
        levelObject.startPosition = new Vector3(928, 0.7f, 919);
        levelObject.startRotation = new Vector3(0, 180, 0);
        // A non-zero duration gives this defence level a timer, and DefenceType wins when that
        // timer finishes.
        levelObject.gameDuration = 120f;
        levelNameMap.Add(levelID, levelName);
        levels.Add(levelName, levelObject);
        levelID++;

            levelName = "Mosul battle";
            levelObject = new Level(levelID, levelName, "battle", "terrain", "Mosul", "Iraq");
            levelObject.description = "Win the battle";
            levelObject.hintMessage = "Kill all enemies to win";
            levelObject.startPosition = new Vector3(180, 15.6f, 138);
            levelObject.startRotation = new Vector3(0, 4.5f, 0);
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Mediteranian front";
            levelObject = new Level(levelID, levelName, "attack", "terrain", "Tripoli", "Libya");
            levelObject.description = "Attack and оccupy enemy position";
            levelObject.hintMessage = "Find and capture enemy flag";
            levelObject.startPosition = new Vector3(200, 15.8f, 268);
            levelObject.startRotation = new Vector3(0, 180, 0);
            // Id 3; holds 1, the id of "Germany defence".
            levelObject.unlockerLevelId = 1;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Battle in Indonesia";
            levelObject = new Level(levelID, levelName, "battle", "terrain", "Sintang", "Indonesia");
            levelObject.description = "Win the battle";
            levelObject.hintMessage = "Kill all enemies to win";
            levelObject.startPosition = new Vector3(771, 3.7f, 959);
            levelObject.startRotation = new Vector3(0, 180, 0);
            // Set explicitly to 0, which equals the default already held by ids 0 to 2.
            levelObject.unlockerLevelId = 0;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Defence of Russia";
            levelObject = new Level(levelID, levelName, "defence", "winter", "Krasnoyarsk", "Russia");
            levelObject.description = "Survive enemy attack";
            levelObject.hintMessage = "Stay alive before help from our forces";
            levelObject.startPosition = new Vector3(-90, 39.6f, -202);
            levelObject.startRotation = new Vector3(0, 172, 0);
            levelObject.unlockerLevelId = 2;
            // Id 5; holds 2, the id of "Mosul battle".
            levelObject.gameDuration = 210f;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Paris is near";
            levelObject = new Level(levelID, levelName, "attack", "terrain", "Senlis", "France");
            levelObject.description = "Paris forces are near, attack them";
            levelObject.hintMessage = "Find and capture enemy flag";
            levelObject.startPosition = new Vector3(839, 0.8f, 922);
            levelObject.startRotation = new Vector3(0, 180, 0);
            levelObject.unlockerLevelId = 3;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Battle in Mountains";
            levelObject = new Level(levelID, levelName, "battle", "winter", "Notodden", "Norway");
            levelObject.description = "Arctic front, decisive battle";
            levelObject.hintMessage = "Find sniper and good position to kill all enemies";
            levelObject.startPosition = new Vector3(30, 51, -89);
            levelObject.startRotation = new Vector3(0, 4.5f, 0);
            // Id 7; holds 5, the id of "Defence of Russia".
            levelObject.unlockerLevelId = 5;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Desert Defence";
            levelObject = new Level(levelID, levelName, "defence", "terrain", "Desert", "Australia");
            levelObject.description = "Defend our position, defend Australia";
            levelObject.hintMessage = "Stay alive before help from our forces";
            levelObject.startPosition = new Vector3(357, 7.5f, 23);
            levelObject.startRotation = new Vector3(0, 50, 0);
            // Id 8; holds 4, the id of "Battle in Indonesia".
            levelObject.unlockerLevelId = 4;
            levelObject.gameDuration = 240f;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Spanish attack";
            levelObject = new Level(levelID, levelName, "attack", "terrain", "Zaragoza", "Spain");
            levelObject.description = "Occupy enemy's last European base";
            levelObject.hintMessage = "Find and capture enemy flag";
            levelObject.startPosition = new Vector3(969, 0.7f, 654);
            levelObject.startRotation = new Vector3(0, 273, 0);
            levelObject.unlockerLevelId = 6;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Ulaanbaatar battle";
            levelObject = new Level(levelID, levelName, "battle", "terrain", "Ulaanbaatar", "Mongolia");
            levelObject.description = "Important battle in Asia";
            levelObject.hintMessage = "Kill all enemies to win";
            levelObject.startPosition = new Vector3(225, 10.8f, 884);
            levelObject.startRotation = new Vector3(0, 273, 0);
            levelObject.unlockerLevelId = 7;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;


            levelName = "American front";
            levelObject = new Level(levelID, levelName, "defence", "winter", "Newfoundland", "Canada");
            levelObject.description = "Enemy attacking, defend our positions";
            levelObject.hintMessage = "Stay alive before help from our forces";
            levelObject.startPosition = new Vector3(68, 15.1f, 209);
            levelObject.startRotation = new Vector3(0, 112, 0);
            // Id 11; holds 8, the id of "Desert Defence".
            levelObject.unlockerLevelId = 8;
            levelObject.gameDuration = 170f;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Sahara Attack";
            levelObject = new Level(levelID, levelName, "attack", "terrain", "Laayoune", "Western Sahara");
            levelObject.description = "Occupy Laayoune";
            levelObject.hintMessage = "Find and capture 4 enemy flags";
            levelObject.startPosition = new Vector3(152, 10.8f, 612);
            levelObject.startRotation = new Vector3(0, 180, 0);
            // Id 12; holds 11, the id of "American front", out of sequence with the entries before
            // it.
            levelObject.unlockerLevelId = 11;
            // Raised to 4 to match the four flags named in this entry's hint.
            levelObject.flagsCount = 4;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;

            levelName = "Defend China";
            levelObject = new Level(levelID, levelName, "defence", "terrain", "Chifeng", "China");
            levelObject.description = "We are surrendered, survive enemy attack";
            levelObject.hintMessage = "Stay alive before help from our forces";
            levelObject.startPosition = new Vector3(697, 7.8f, 836);
            levelObject.startRotation = new Vector3(0, 309.8f, 0);
            // Id 13, the last entry; holds 10, the id of "Ulaanbaatar battle".
            levelObject.unlockerLevelId = 10;
            levelObject.gameDuration = 300f;
            levelNameMap.Add(levelID, levelName);
            levels.Add(levelName, levelObject);
            levelID++;
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by callers alter the catalogue itself.
    /// </summary>
    public Dictionary<string, Level> getLevels()
    {
        return levels;
    }

    /// <summary>
    /// getByIndex(4) returns "Battle in Indonesia"; getByIndex(14) or a negative index fails the
    /// first lookup and returns null.
    /// </summary>
    public Level getByIndex(int index)
    {
        string levelName;
        if (levelNameMap.TryGetValue(index, out levelName))
        {
            Level levelObject;
            if (levels.TryGetValue(levelName, out levelObject))
            {
                return levelObject;
            }
        }
        return null;
    }

    public int getCurrentLevelID()
    {
        return currentLevelID;
    }

    public void setupCurrentLevel()
    {
        // When the key is missing, both the field and PlayerPrefs are initialised to 1, so later
        // reads find the key.
        if (PlayerPrefs.HasKey("Level"))
        {
            currentLevelID = PlayerPrefs.GetInt("Level");
        }
        else
        {
            currentLevelID = 1;
            PlayerPrefs.SetInt("Level", 1);
        }
    }

    /// <summary>
    /// No upper bound is applied; the new value is persisted at once.
    /// </summary>
    public void increaseLevel()
    {
        currentLevelID++;
        PlayerPrefs.SetInt("Level", currentLevelID);
    }

    public void setLevel(int id)
    {
        currentLevelID = id;
        PlayerPrefs.SetInt("Level", currentLevelID);
    }
}
