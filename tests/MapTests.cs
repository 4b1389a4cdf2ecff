using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    [Theory]
    [InlineData("win", "Victory! New missions are open", 1)]
    [InlineData("death", "Mission failed, try again", 1)]
    [InlineData("default", "Choose a mission on the map", 0)]
    public void StartScreenShowsTheHintOfTheLastResultAndTheLevel(string status, string hint, int ads)
    {
        PlayerModel.instance.setAchievedLevel(3);
        GameManager.instance.menuHintStatus = status;
        int shownBefore = GoogleMobileAd.interstitialsShown;
        MenuUIController menu = OpenMap();
        Assert.Equal(hint, menu.hintText.text);
        Assert.Equal(shownBefore + ads, GoogleMobileAd.interstitialsShown);
        Assert.Equal("Level: 3", menu.levelText.text);
        Assert.False(menu.loadingScreen.activeSelf);
    }

    [Fact]
    public void DragScrollsWithInertiaAndStopsAtTheMapEdge()
    {
        Transform camera = OpenMap().transform;
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-20, 0) } };
        Program.Frames(1);
        Input.touches = new Touch[0];
        float afterDrag = camera.position.x;
        Assert.True(afterDrag > 0);
        Program.Frames(30);
        Assert.True(camera.position.x > afterDrag + 0.1f);
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(10000, -10000) } };
        Program.Frames(60);
        Assert.Equal(-0.93f * 1.85f * 1920 / 1080, camera.position.x, 3);
        Assert.Equal(0.93f, camera.position.y, 3);
    }

    [Fact]
    public void TappingAnIconGlidesTheCameraToItWithinTheMap()
    {
        MenuUIController menu = OpenMap();
        Glide(Icon(1));
        Assert.True(menu.transform.position == new Vector3(Icon(1).x, Icon(1).y, -10));
        menu.setIconClickPosition(new Vector3(1, -5, -10));
        Program.Frames(200);
        Assert.Equal(-0.93f, menu.transform.position.y, 3);
        Assert.Equal(1, menu.transform.position.x, 3);
    }

    [Fact]
    public void MarkersShowTheirLevelAndTapsToggleOnePopupAtATime()
    {
        OpenMap();
        MissionObjectScript asia = Marker(0), germany = Marker(1);
        Assert.Equal("Himalayas", asia.iconTitle.text);
        Assert.Equal("Asia front", asia.popupTitle.text);
        Assert.Equal("Himalayas, Nepal", asia.placeName.text);
        Assert.Equal("Attack enemy base in mountains", asia.popupStory.text);
        Glide(Icon(0));
        Assert.True(asia.popupObject.activeSelf);
        Glide(Icon(1));
        Assert.False(asia.popupObject.activeSelf);
        Assert.True(germany.popupObject.activeSelf);
        Glide(Icon(1));
        Assert.False(germany.popupObject.activeSelf);
        Glide(Icon(0));
        Program.Tap(new Vector3(-1.8f, -0.3f, 0));
        Assert.False(asia.popupObject.activeSelf);
    }

    // Steps 60 frames and returns the lowest value seen.
    private static float Lowest(System.Func<float> value)
    {
        float lowest = value();
        for (int i = 0; i < 60; i++)
        {
            Program.Frames(1);
            lowest = System.Math.Min(lowest, value());
        }
        return lowest;
    }

    [Fact]
    public void IconsPulse()
    {
        OpenMap();
        Transform icon = Marker(0).GetComponentInChildren<MissionIconScript>().transform;
        float smallest = Lowest(() => icon.localScale.x);
        Assert.True(smallest < 0.996f);
        Assert.True(icon.localScale.x > smallest + 0.004f);
    }

    [Fact]
    public void PassedLevelsAndLevelsWhoseUnlockerIsNotPassedAreHidden()
    {
        OpenMap();
        Assert.Equal(new[] { 0, 1, 2 }, Program.ShownLevels());
        PlayerModel.instance.setLevelPassed(1);
        OpenMap();
        Assert.Equal(new[] { 0, 2, 3 }, Program.ShownLevels());
    }

    [Fact]
    public void StartButtonLoadsTheMissionBehindTheLoadingScreenAndBlocksTaps()
    {
        MenuUIController menu = OpenMap();
        MissionObjectScript battle = Marker(2);
        Glide(Icon(2));
        Program.Tap(battle.GetComponentInChildren<StartButtonScript>().transform.position);
        Assert.False(battle.popupObject.activeSelf);
        Assert.Equal(2, GameManager.instance.getCurrentLevel().id);
        Assert.Equal("terrain", Engine.requestedLevel);
        Program.Frames(1);
        Assert.True(menu.loadingScreen.activeSelf);
        Glide(Icon(2));
        Assert.False(battle.popupObject.activeSelf);
    }

    [Fact]
    public void HintTextPulses()
    {
        TextMesh hint = OpenMap().hintText;
        float darkest = Lowest(() => hint.color.r);
        Assert.True(darkest < 0.5f);
        Assert.True(hint.color.r > darkest + 0.3f);
    }

    [Fact]
    public void AnInterstitialIsShownOnceLoaded()
    {
        OpenMap();
        int shownBefore = GoogleMobileAd.interstitialsShown;
        NativeScript.loadAndShowInterstitial();
        Assert.Equal(shownBefore + 1, GoogleMobileAd.interstitialsShown);
    }

    [Fact]
    public void ProgressStartsWithFirstRunDefaultsAndIsKeptInPrefs()
    {
        Assert.Equal(0, PlayerModel.instance.getAchievedLevel());
        Assert.Equal("Normal", PlayerModel.instance.getSensetivity());
        PlayerModel.instance.setAchievedLevel(2);
        PlayerModel.instance.setLevelPassed(5);
        Assert.Equal(2, PlayerPrefs.GetInt("player_level"));
        Assert.True(PlayerModel.instance.isLevelPassed(5));
        Assert.False(PlayerModel.instance.isLevelPassed(6));
        Assert.True(PlayerModel.instance.isLevelPassed(-1));

        Assert.Equal(14, Levels.instance.getLevels().Count);
        Assert.Equal("Defend China", Levels.instance.getByIndex(13).name);
        Assert.Null(Levels.instance.getByIndex(14));
        Assert.Equal(1, Levels.instance.getCurrentLevelID());
        Levels.instance.increaseLevel();
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }
}
