/*
 * Kill-count goal. gameStart loads the kill and headshot targets from the current level, shows the
 * counter bar and shows the level description as a hint. addKill and shotEvent raise their
 * counters and call checkWin, which wins when either non-zero target is reached. Timer expiry
 * counts as death.
 */
using UnityEngine;

public class KillType : AbstractType
{
    public int currentKillsCount = 0;

    public KillType() : base()
    { }

    private TextMesh menuBar;

    public override void gameStart()
    {
        currentKillsCount = 0;
        currentheadshotsCount = 0;
        killsCount = GameManager.instance.getCurrentLevel().killsCount;
        headshotsCount = GameManager.instance.getCurrentLevel().headshotsCount ;
        // menuBar is only set here, so addKill must not run before gameStart.
        menuBar = GameObject.Find("AdvancedPlayerMobile").GetComponent<PlayerScript>().menuBar;
        menuBar.gameObject.SetActive(true);
        GameManager.showHint(GameManager.instance.getCurrentLevel().description);
    }

    public override void checkWin()
    {
        // A target of 0 disables its condition. The isGameFinished check stops a second
        // doWinAction when both targets are met in one call.
        if (currentKillsCount >= killsCount && killsCount>0 && !GameManager.instance.isGameFinished)
        {
            GameManager.instance.doWinAction();
        }
        if (currentheadshotsCount >= headshotsCount && headshotsCount > 0 && !GameManager.instance.isGameFinished)
        {
            GameManager.instance.doWinAction();
        }
    }

    public override void addKill()
    {
        currentKillsCount++;
        menuBar.text = currentKillsCount.ToString();

        checkWin();
    }

    public override void timerFinished()
    {
        // Running out of time without reaching a target ends the game as a death.
        GameManager.instance.doDeathAction();
    }

    private int currentheadshotsCount = 0;

    /// <summary>
    /// Counts headshots and checks the headshot target at once.
    /// </summary>
    public override void shotEvent(string info)
    {
        Debug.Log(info);
        if (info == "head")
        {
            currentheadshotsCount++;
            checkWin();
        }
    }
}
