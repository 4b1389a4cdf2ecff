/*
 * GameManager is a lazily created singleton that holds the current level, the game-finished flag
 * and the menu hint status. It routes gameplay events (kills, shots, timer expiry, born positions,
 * position entry, wave counts) to a goal handler, which awakeGame picks from the level's goalType.
 * startGame must run first to store the player event handler that showHint sends HUD text through.
 * The win and death actions mark the game finished, update progress and open the matching menu on
 * the "RootUI" object. MenuUIController reads menuHintStatus back to choose its hint text.
 */
using UnityEngine;

public class GameManager
{
    private static GameManager _instance;
    private Level currentLevel;
    public bool isGameFinished;
    public int defaultLevel = 4;
    private static vp_FPPlayerEventHandler playerEventHandler;
    /// <summary>
    /// Static and null until awakeGame assigns it, so every forwarding method below needs awakeGame
    /// to have run; a goalType other than the three tested strings leaves whatever handler was set
    /// before.
    /// </summary>
    public static AbstractType gameTypeHandler;
    public string menuHintStatus;

    public static GameManager instance {
        get
        {
            if (_instance == null)
            {
                _instance = new GameManager();
            }
            return _instance;
        }
    }

    public void awakeGame()
    {
        menuHintStatus = "default";
        isGameFinished = false;
        // Clears a pause that may be left over from the previous scene before the goal handler
        // starts.
        if (vp_TimeUtility.Paused)
        {
            vp_TimeUtility.Paused = false;
        }


        // Reads the currentLevel field directly rather than through getCurrentLevel, so
        // setCurrentLevel must have been called before this.
        if (GameManager.instance.currentLevel.goalType == "defence")
        {
            gameTypeHandler = new DefenceType();
            gameTypeHandler.gameStart();
        } else if (GameManager.instance.currentLevel.goalType == "battle")
        {
            gameTypeHandler = new BattleType();
            gameTypeHandler.gameStart();
        } else if (GameManager.instance.currentLevel.goalType == "attack")
        {
            gameTypeHandler = new AttackType();
            gameTypeHandler.gameStart();
        }

    }

    public static void startGame(vp_FPPlayerEventHandler vp_FPPlayerEventHandler)
    {
        playerEventHandler = vp_FPPlayerEventHandler;
        GameManager.instance.menuHintStatus = "default";
    }

    public void registerAsBornPosition()
    {
        gameTypeHandler.registeredBornPositionsCount++;
    }

    public void bornPositionDefeatedEvent()
    {
        gameTypeHandler.bornPositionDefeatedEvent();
    }

    public void addKill()
    {
        gameTypeHandler.addKill();
    }

    public void addShot(string info)
    {
        Debug.Log(info);
        // A head hit plays the shout here, and the same info string is still passed on to the
        // handler's shotEvent.
        if (info == "head")
        {
            SoundEffects.instance.playSound(SoundEffects.instance.headShotShout);
        }
        gameTypeHandler.shotEvent(info);
    }

    public void timerFinished()
    {
        gameTypeHandler.timerFinished();
    }

    public void addCurrentWaveEnemyCount(int ammount)
    {
        gameTypeHandler.addCurrentWaveEnemyCount(ammount);
    }

    public void enterPositionEvent(string info)
    { 
        gameTypeHandler.enterPositionEvent(info);
    }

    public void ammoFinished()
    {
        showHint("no ammo");
    }

    public void doWinAction()
    {
        isGameFinished = true;
        bool endGame = false;
        // Progress advances only the first time a level is passed, e.g. achieved level 3 becomes
        // 4. On a replay, menuHintStatus keeps the "default" set in awakeGame.
        if (!PlayerModel.instance.isLevelPassed(currentLevel.id))
        {
            PlayerModel.instance.setAchievedLevel(PlayerModel.instance.getAchievedLevel() + 1);
            PlayerModel.instance.setLevelPassed(currentLevel.id);
            menuHintStatus = "win";
        }
        GameObject.Find("RootUI").GetComponent<vapp_UIController>().openWinMenu(endGame);
    }

    public void doDeathAction()
    {
        menuHintStatus = "death";
        isGameFinished = true;
        GameObject.Find("RootUI").GetComponent<vapp_UIController>().openDeathMenu();
    }

    public static void showHint(string hint)
    {
        // Needs startGame to have stored playerEventHandler first.
        playerEventHandler.HUDText.Send(hint);
    }

    public bool isTimeTrackerNeeded()
    {
        // Levels that never set gameDuration keep the float default 0 and get no timer; "Germany
        // defence" with 120 returns true.
        if (GameManager.instance.getCurrentLevel().gameDuration == 0)
        {
            return false;
        }
        return true;
    }

    public void setCurrentLevel(int id)
    {
        // getByIndex returns null for an unknown id, and getCurrentLevel later replaces that null
        // with defaultLevel.
        currentLevel = Levels.instance.getByIndex(id);
    }

    public void setCurrentLevel(Level level)
    {
        currentLevel = level;
    }

    public Level getCurrentLevel()
    {
        if (currentLevel == null)
        {
            // With defaultLevel 4 this resolves to "Battle in Indonesia", the fifth entry built by
            // Levels.
            currentLevel = Levels.instance.getByIndex(defaultLevel);
        }
        return currentLevel;
    }
}
