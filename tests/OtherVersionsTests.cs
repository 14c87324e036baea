/*
 * Checks menu-side controllers beyond map select: volume sliders and their saved PlayerPrefs keys,
 * MenuController's dialog, clear-all and scene loading, Menu2Controller's zoom tweens, the star
 * line and its looping trail, drag-scroll snapping and model turning. It also covers
 * WaveTimeLine's marker. Most tests start the menu through GameScene. The wave tests instead load
 * Level1 and build a path, creeps and a bar from bare GameObjects.
 */
using System.Linq;
using System.Reflection;
using EVROVIA.TD;
using TDTK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OtherVersionsTests
{
    /// <summary>
    /// Music and effects source volumes as one pair, so a single assertion covers both.
    /// </summary>
    static (float, float) Volumes => (SoundManager.Instance.music.volume, SoundManager.Instance.effects.volume);
    static float MusicSlider => OptionScript.Instance.musicVolumeSlider.value;

    [Fact]
    public void SettingsApplySavedVolumesLiveAndSaveOnClose()
    {
        GameScene.Start();
        // Volumes are written after Start wiped PlayerPrefs and before Restart, so the restarted
        // scene reads them when it starts.
        PlayerPrefs.SetFloat("Option.MusicVolumn", 0.4f);
        PlayerPrefs.SetFloat("Option.SoundVolumn", 0.6f);
        GameScene.Restart();
        Assert.Equal((0.4f, 0.6f), Volumes);
        Assert.False(GameScene.Shown("OptionScript"));
        GameScene.Run("MapSelectController SettingClickButton");
        Assert.Equal((0.4f, 0.6f), (MusicSlider, GameScene.Get<Slider>("soundEffectsVolumeSlider").value));
        Assert.False(GameScene.Shown("PanelMapSelect"));
        // Moving a slider changes the audio at once, before anything is saved.
        GameScene.Run("musicVolumeSlider set_value 0.3");
        GameScene.Run("soundEffectsVolumeSlider set_value 0.2");
        Assert.Equal((0.3f, 0.2f), Volumes);
        // Close writes both sliders to PlayerPrefs and returns to map select. The restart then
        // reads the same values back.
        GameScene.Run("OptionScript Close");
        Assert.Equal((0.3f, 0.2f), (PlayerPrefs.GetFloat("Option.MusicVolumn"), PlayerPrefs.GetFloat("Option.SoundVolumn")));
        Assert.True(GameScene.Shown("PanelMapSelect"));
        Assert.False(GameScene.Shown("OptionScript"));
        GameScene.Restart();
        Assert.Equal((0.3f, 0.2f), Volumes);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReopenedSettingsDropAnUnsavedSliderMove()
    {
        GameScene.Start();
        GameScene.Run("MenuController ShowOptions");
        GameScene.Run("musicVolumeSlider set_value 0.3");
        // Opening options again without Close reloads the saved volume of 1. The unsaved 0.3 is
        // dropped from both the slider and the music.
        GameScene.Run("MenuController ShowOptions");
        Assert.Equal((1f, 1f), (MusicSlider, Volumes.Item1));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The first-time flags are static and any earlier test may have used them: reset here.</summary>
    [Fact]
    public void MenuFirstStartDialogMapsClearAllAndPlay()
    {
        foreach (var flag in new[] { "isLoading", "isShowUpdate" })
            typeof(MenuController).GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GameScene.Start("{\"GoldCount\":500}");
        // With both flags false the menu opens with no loading screen and no dialog. Hiding the
        // loading screen then raises the dialog, and hiding it a second time returns to map
        // select.
        Assert.False(GameScene.Shown("LoadingScreen") || GameScene.Shown("Dialog"));
        GameScene.Run("MenuController HideLoadingScreen");
        Assert.True(GameScene.Shown("Dialog"));
        GameScene.Run("MenuController ShowOptions");
        Assert.True(GameScene.Shown("OptionScript") && !GameScene.Shown("PanelMapSelect"));
        GameScene.Run("MenuController HideLoadingScreen");
        Assert.True(GameScene.Shown("PanelMapSelect"));
        // The old DataController is kept so the test can check that ClearAllData destroyed it.
        // Unity's overloaded == reports a destroyed object as null.
        var data = DataController.Instance();
        GameScene.Run("MenuController ClearAllData");
        Assert.True(data == null && !PlayerPrefs.HasKey(DataController.PPKeyUserData));
        Assert.Equal(0, GameScene.User.GoldCount);
        Assert.True(GameScene.Shown("PanelMapSelect") && !GameScene.Shown("Dialog"));
        // PlayCampaign loads the named scene, which leaves no menu Canvas.
        GameScene.Run("MenuController PlayCampaign Level3");
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
        Assert.Null(GameScene.Find("Canvas"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Menu2MapButtonZoomsInAndBackReverses()
    {
        GameScene.Start();
        var panel1 = GameScene.Find("PanelMenu1");
        // Panel 2 zooms in from a small scale over half a second. After 0.6 s panel 1 is hidden at
        // scale 2 with alpha 0.
        GameScene.Run("Menu2Controller MapButtonClick");
        var panel2 = GameScene.Find("PanelMenu2").transform;
        Assert.InRange(panel2.localScale.x, 0.01f, 0.5f);
        GameScene.Run("wait 0.6");
        Assert.Equal(Vector3.one, panel2.localScale);
        Assert.Equal((false, 2f, 0f), (panel1.activeSelf, panel1.transform.localScale.x, panel1.GetComponent<CanvasGroup>().alpha));
        // Back runs the zoom the other way: panel 1 shrinks from 2 toward 1 and fades in, then
        // panel 2 is hidden.
        GameScene.Run("Menu2Controller BackButton");
        Assert.InRange(panel1.transform.localScale.x, 1.5f, 1.99f);
        GameScene.Run("wait 0.6");
        Assert.Equal((true, 1f, 1f), (panel1.activeSelf, panel1.transform.localScale.x, panel1.GetComponent<CanvasGroup>().alpha));
        Assert.False(panel2.gameObject.activeSelf);
        // Back or map again before the half-second zoom ends: the earlier tweens no longer hide the panel.
        foreach (var command in "Menu2Controller MapButtonClick;wait 0.2;Menu2Controller BackButton;wait 0.6".Split(';'))
            GameScene.Run(command);
        Assert.Equal((true, 1f, 1f), (panel1.activeSelf, panel1.transform.localScale.x, panel1.GetComponent<CanvasGroup>().alpha));
        // Going back and then to the map again within 0.2 s must still leave panel 2 shown at full
        // scale.
        foreach (var command in "Menu2Controller MapButtonClick;wait 0.6;Menu2Controller BackButton;wait 0.2;Menu2Controller MapButtonClick;wait 0.6".Split(';'))
            GameScene.Run(command);
        Assert.Equal((true, 1f), (panel2.gameObject.activeSelf, panel2.localScale.x));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LineThroughStarPointsAndTrailLoopsIn3s()
    {
        GameScene.Start();
        var line = GameScene.Get<LineRenderer>("LineController");
        // The line runs through four zigzag star points, all at z 1.
        var expected = new[] { new Vector3(0, 0, 1), new Vector3(100, 50, 1), new Vector3(200, 0, 1), new Vector3(300, 50, 1) };
        Assert.Equal(expected, Enumerable.Range(0, line.positionCount).Select(line.GetPosition));
        var trail = GameScene.Get<TrailRenderer>("trail");
        Assert.Equal(0, trail.clearCount);
        // The trail is cleared once by 1.5 s and is then about halfway, near x 150. At 3.2 s it
        // rests on the last point, and by 5.2 s it has been cleared again and restarted near x 0.
        Engine.Run(1.5f);
        Assert.Equal(1, trail.clearCount);
        Assert.InRange(trail.transform.position.x, 140f, 160f);
        Engine.Run(1.7f);
        Assert.Equal(expected[3], trail.transform.position);
        Engine.Run(2f);
        Assert.Equal(2, trail.clearCount);
        Assert.InRange(trail.transform.position.x, 0f, 20f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DragsSnapTheScrollToAPageAndTurnTheModel()
    {
        GameScene.Start();
        var content = GameScene.Find("content").transform;
        GameScene.Run("DragScroll OnDrag -500");
        Assert.Equal(-500f, content.localPosition.x);
        // Ending the drag snaps content from -500 to the page at -800.
        GameScene.Run("DragScroll OnEndDrag");
        Assert.Equal(-800f, content.localPosition.x);
        GameScene.Run("LevelIcon1 OnClick");
        // Dragging the model by 30 turns its y angle by 30.
        GameScene.Run("DragModel OnDrag 30");
        Assert.Equal(30f, newMapInfo.instance.Model.localEulerAngles.y);
        Assert.Empty(Engine.Exceptions);
    }

    static GameObject At(float x, float y = 0)
    {
        var go = new GameObject();
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>A path of length 200 (spawn at waypoint 0), three creeps 50 from its end, a 400-wide bar, milestone at 100.</summary>
    static (WaveTimeLine, UnitCreep[]) Wave()
    {
        // Clears exceptions itself because it does not go through GameScene.Start.
        Engine.Exceptions.Clear();
        SceneManager.LoadScene("Level1");
        var path = At(0).AddComponent<PathTD>();
        // Waypoints (0,0), (100,0) and (100,100) give two legs of 100 each.
        path.waypoints.AddRange(new[] { At(0), At(100), At(100, 100) }.Select(g => g.transform));
        var creeps = Enumerable.Range(0, 3).Select(i => At(100, 50).AddComponent<UnitCreep>()).ToArray();
        // Creeps at (100,50) heading for waypoint 2 are halfway along the second leg.
        foreach (var c in creeps) (c.path, c.waypointID) = (path, 2);
        var bar = At(0);
        ((RectTransform)bar.transform).sizeDelta = new Vector2(400, 20);
        // The marker starts at x 200, and the sub-wave shares the path the creeps use.
        var wave = new WaveTimeLine { subWave = new SubWave { path = path }, TimelineObject = At(200) };
        wave.Init(bar.transform, At(100).transform);
        foreach (var c in creeps) wave.UpdateUnitList(c);
        Engine.Frame(1f);
        return (wave, creeps);
    }

    [Fact]
    public void WaveTimeLineTracksCreepsMarkerAndClears()
    {
        var (wave, c) = Wave();
        Assert.Same(c[0], wave.CurrentCreep);
        var marker = wave.TimelineObject.transform;
        // Two UpdatePos calls move the marker from 200 to 240 and then to 250.
        wave.UpdatePos();
        Assert.Equal(240f, marker.localPosition.x);
        wave.UpdatePos();
        Assert.Equal(250f, marker.localPosition.x);
        var waiting = new WaveTimeLine { TimelineObject = At(80) };
        waiting.Init(wave.TimeLine, wave.milestone);
        // A timeline without creeps moves its marker by UpdatePosWait: from 80 to 60, then to 50.
        waiting.UpdatePosWait(5, 3);
        Assert.Equal(60f, waiting.TimelineObject.transform.localPosition.x);
        waiting.UpdatePosWait(5, 3);
        Assert.Equal(50f, waiting.TimelineObject.transform.localPosition.x);
        // Clearing the current creep returns true and makes the next one current. Clearing it
        // again returns false because it is no longer listed.
        Assert.True(wave.OnClearUnit(c[0]));
        Assert.Same(c[1], wave.CurrentCreep);
        Assert.False(wave.OnClearUnit(c[0]));
        Assert.True(wave.OnClearUnit(c[1]) && wave.OnClearUnit(c[2]));
        Assert.Empty(wave.UnitList);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MarkerIgnoresWaitWhileTrackingAndStaysOnceCleared()
    {
        var (wave, c) = Wave();
        // While creeps are tracked, the wait update does not move the marker off 200. Once all are
        // cleared, UpdatePos leaves it at 200 too.
        wave.UpdatePosWait(5, 3);
        Assert.Equal(200f, wave.TimelineObject.transform.localPosition.x);
        foreach (var creep in c) wave.OnClearUnit(creep);
        wave.UpdatePos();
        Assert.Equal(200f, wave.TimelineObject.transform.localPosition.x);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SetToZeroZeroesItsLocalPosition()
    {
        GameScene.Start();
        Assert.Equal(Vector3.zero, GameScene.Find("SetToZero").transform.localPosition);
        Assert.Empty(Engine.Exceptions);
    }
}
