// The menu scene, built in code as the editor's scene file would hold it: one object per component, each field the
// scripts read pointing at its own object, blank placeholders for art. The tests build the same scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using EVROVIA.TD;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build must run inside a registered scene load, and every helper below works on the objects Build
/// makes.
/// </summary>
public static class MenuScene
{
    public const string Name = "Menu";
    /// <summary>
    /// Set at the start of Build. Prefab, LevelRow and the prefab fields all put their templates
    /// here, so those helpers work only after that point.
    /// </summary>
    static GameObject prefabs;

    /// <summary>How many elements an array field holds, by "Class.field" or by field; 3 otherwise.</summary>
    static readonly Dictionary<string, int> counts = new Dictionary<string, int>
    {
        ["levelIcons"] = 7, ["NewLevelData.EmptyStars"] = 4, ["NewLevelData.Stars"] = 4, ["LevelIconSprites"] = 5,
        ["MediumFonts"] = 5, ["StarPoints"] = 4, ["Sprites"] = 2, ["Effects"] = 2, ["RectMasks"] = 1,
    };
    /// <summary>
    /// Gives the prefix for an array's element objects in place of the field name. With a count of
    /// 7, levelIcons becomes LevelIcon1 to LevelIcon7.
    /// </summary>
    static readonly Dictionary<string, string> elementNames = new Dictionary<string, string>
    {
        ["levelIcons"] = "LevelIcon", ["levelBonusIcons"] = "BonusIcon", ["levelIconUnlockBonus"] = "BonusUnlockIcon",
    };

    /// <summary>
    /// Program calls this before LoadScene, so the scene name resolves to Build.
    /// </summary>
    public static void Register() => SceneManager.Register(Name, Build);

    public static void Build()
    {
        // Creates the persistent data object and loads it from PlayerPrefs before any canvas
        // script wakes.
        DataController.Instance();
        var canvas = new GameObject("Canvas");
        // Components added to an inactive object do not get Awake or OnEnable. Nothing on the
        // canvas runs until it is activated at the end of Build, and by then every field is set.
        canvas.SetActive(false);
        prefabs = Child(canvas, "Prefabs");
        // Templates live under an object that stays inactive itself, so they never show or wake
        // when the canvas is switched on.
        prefabs.SetActive(false);

        // The warning dialog hides itself in Start, before map select may open it.
        var warning = Add<WarningController>(canvas);
        warning.WarningPanel = Child(warning.gameObject, "WarningPanel");
        Fill(warning, warning.WarningPanel);
        var sound = Add<SoundManager>(canvas);
        sound.music = sound.gameObject.AddComponent<AudioSource>();
        sound.effects = Add<AudioSource>(sound.gameObject, "Effects");
        Fill(Add<newFontManager>(canvas));

        var maps = Add<MapSelectController>(canvas);
        var panel = maps.PanelMapSelect = Child(maps.gameObject, "PanelMapSelect");
        var buttons = maps.transitButtonGroup = Add<TransitionGroup>(panel, "ButtonGroup");
        maps.SignUprade = Child(buttons.gameObject, "SignUprade");
        maps.SignAchievement = Child(buttons.gameObject, "SignAchievement");
        maps.DragObject = Child(panel, "DragObject");
        maps.HardButton = Add<Button>(Child(panel, "MapInfo"), "HardButton");
        // MapInfo is taken as the button's parent, so both fields point into the same subtree.
        maps.MapInfo = maps.HardButton.transform.parent.gameObject;
        maps.HardButton.gameObject.AddComponent<RawImage>();
        maps.PanelWhatsNew = Add<TransitionalObject>(panel, "PanelWhatsNew").gameObject;
        maps.PlanetInfo = Child(panel, "PlanetInfo");
        // Naming fields limits the fill to them and puts them under MapInfo, not under the
        // controller's own object.
        Fill(maps, maps.MapInfo, nameof(maps.MapInfoPreviewImage), nameof(maps.MapNameText));
        Fill(maps, maps.PlanetInfo, nameof(maps.PlanetTitleText), nameof(maps.PlanetInfoText));
        Fill(maps, maps.PanelWhatsNew, nameof(maps.Camera3D), nameof(maps.PosModelCreep), nameof(maps.TextVersion), nameof(maps.TextNew));
        maps.CreepMapDataBlockWhatsNewData = ScriptableObject.CreateInstance<CreepMapDataBlock>();
        // Sits under the inactive prefabs object, so the model template never appears on screen.
        maps.CreepMapDataBlockWhatsNewData.CreepMapRendererPrefab = Child(prefabs, "CreepModel");
        maps.MainLine = Add<LineRenderer>(maps.DragObject, "MainLine");
        maps.BonusLine = Add<LineRenderer>(maps.DragObject, "BonusLine");
        // Set by hand, so the full fill at the next Fill call skips this field.
        maps.RectMasks = new[] { panel.AddComponent<RectMask2D>() };
        // Fills seven level icons and three bonus icons under DragObject. The seven comes from
        // counts; the three is the default.
        Fill(maps, maps.DragObject, nameof(maps.levelIcons), nameof(maps.levelBonusIcons));
        // Each bonus map branches off the campaign icon that unlocks it: maps 2, 4 and 6.
        maps.levelIconUnlockBonus = new[] { maps.levelIcons[1], maps.levelIcons[3], maps.levelIcons[5] };
        Fill(maps, panel);
        // Campaign icons zigzag to the right. Icon 3 (i = 2) sits at (600, 0) and icon 4 at (900,
        // 100).
        for (int i = 0; i < maps.levelIcons.Length; i++) maps.levelIcons[i].transform.localPosition = new Vector3(300 * i, 100 * (i % 2), 0);
        for (int i = 0; i < maps.levelBonusIcons.Length; i++)
            maps.levelBonusIcons[i].transform.localPosition = maps.levelIconUnlockBonus[i].transform.localPosition + new Vector3(0, -250, 0);
        foreach (var icon in maps.levelIcons.Concat(maps.levelBonusIcons)) Hide(icon.Stars);
        Add<MapDragController>(canvas);
        var info = Add<newMapInfo>(maps.MapInfo);
        Fill(info);
        Add<DragModel>(maps.MapInfo);
        // Index stays at its default of 0. It registers in Awake as view 0, which is the map
        // select panel.
        Add<ViewHandler>(canvas).view = panel;
        // This makes planetController1 and planetController2, with indexes 0 and 1.
        for (int i = 0; i < 2; i++) Add<planetController>(panel, "planetController" + (i + 1)).index = i;

        var gold = Add<GoldTabController>(canvas);
        gold.GoldTab = Add<TransitionalObject>(gold.gameObject, "GoldTab");
        Fill(gold, gold.GoldTab.gameObject);
        foreach (var text in new[] { gold.GoldText, gold.DiamondText })
        {
            text.text = "0";
            // TextStepper reads the text component on its own object, so it is added beside each
            // text.
            text.gameObject.AddComponent<TextStepper>();
        }

        var upgrade = Add<newUpgrade>(canvas);
        upgrade.UpgradePanel = Child(upgrade.gameObject, "UpgradePanel");
        upgrade.ScrollViewDetail = Child(upgrade.UpgradePanel, "ScrollViewDetail");
        upgrade.ScrollViewDetail.AddComponent<ScrollRect>().content = (RectTransform)Child(upgrade.ScrollViewDetail, "Content").transform;
        upgrade.ButtonLevelPrefab = LevelRow("LevelRow");
        upgrade.ButtonEndlessLevelPrefab = LevelRow("EndlessRow");
        // Creates SnapController among the panel's fields, which the tower loop below needs.
        Fill(upgrade, upgrade.UpgradePanel);
        for (int i = 0; i < 13; i++)
        {
            // Loads Towers/Tower00 to Towers/Tower12; "00" pads the number to two digits.
            var data = Resources.Load<TowerMapData>("Towers/Tower" + i.ToString("00"));
            var row = Add<NewUpgradeData>(upgrade.SnapController.gameObject, "TowerRow" + data._UnitTower.prefabID);
            // Setting TowerData before Fill keeps Fill from loading a TowerMapData asset by its
            // type name.
            row.TowerData = data;
            Fill(row);
            upgrade.TowerDataDetail1.Add(row);
        }

        var achievements = Add<newAchievementController>(canvas);
        achievements.AchievementPanel = Child(achievements.gameObject, "AchievementPanel");
        var achievementRow = Prefab<newAchievement>("AchievementRow");
        // Hidden on the template itself.
        Hide(achievementRow.StarsAchieved);
        achievements.AchievementPrefab = achievementRow.gameObject;
        achievements.TabPrefab = Child(prefabs, "TabDivider");
        Fill(achievements, achievements.AchievementPanel);

        var gift = Add<dailyGiftController>(canvas);
        gift.GiftPanel = Child(gift.gameObject, "GiftPanel");
        gift.CloseChest = Add<DOTweenAnimation>(gift.GiftPanel, "CloseChest").gameObject;
        // Given explicitly, so Fill leaves both buttons alone. Both are hidden just below.
        gift.Buttons = new[] { Add<Image>(gift.GiftPanel, "VideoButton").gameObject, Add<Image>(gift.GiftPanel, "OkayButton").gameObject };
        gift.SignObject = Child(gift.gameObject, "SignObject");
        gift.textPro = Add<TextMeshProUGUI>(gift.gameObject, "GiftCountdown");
        gift.DiamondPrefab = Child(prefabs, "Diamond");
        Fill(gift, gift.GiftPanel);
        // BlackBG and GoldText exist only after the fill above.
        Hide(gift.BlackBG.gameObject, gift.GoldText.gameObject);
        Hide(gift.Buttons);


        var shop = Add<newShop>(canvas);
        shop.ShopPanel = Child(shop.gameObject, "ShopPanel");
        shop.GoldTab = Child(shop.ShopPanel, "ShopGoldTab");
        shop.DiamondTab = Child(shop.ShopPanel, "ShopDiamondTab");
        Fill(shop, shop.ShopPanel);
        var confirm = Add<newConfirm>(canvas);
        confirm.ConfirmPanel = Child(confirm.gameObject, "ConfirmPanel");
        Fill(confirm, confirm.ConfirmPanel);
        // Fill returns the script, so the panel it just made can be hidden in the same line.
        Fill(Add<SkipWaveManager>(canvas)).SkipWavePanel.SetActive(false);
        var tutorial = Add<TutorialManager>(canvas);
        tutorial.RaidBossButton = Child(buttons.gameObject, "RaidBossButton").transform;
        // The first tower row exists only after the upgrade loop has run.
        tutorial.FirstTower = upgrade.TowerDataDetail1[0].transform;
        Fill(tutorial);

        var options = Add<OptionScript>(canvas);
        options.mainTransition = options.gameObject.AddComponent<TransitionalObject>();
        Fill(options);
        // The listeners drop the slider value and call the parameterless setters.
        options.musicVolumeSlider.onValueChanged.AddListener(v => options.SetMusicVolume());
        options.soundEffectsVolumeSlider.onValueChanged.AddListener(v => options.SetSoundEffectsVolume());
        var menu = Add<MenuController>(canvas);
        menu.Maps = maps;
        menu.Options = options;
        menu.LoadingScreen = Child(menu.gameObject, "LoadingScreen");
        menu.transitLoading = menu.LoadingScreen.AddComponent<TransitionalObject>();
        menu.UpdatedDialog = Add<UpdatedDialogController>(canvas);
        Fill(menu.UpdatedDialog);
        Fill(menu, menu.LoadingScreen);
        // The dialog, shop and confirm panels all start closed.
        Hide(menu.UpdatedDialog.Dialog, shop.ShopPanel, confirm.ConfirmPanel);

        var scrollSnap = Add<ScrollSnap>(canvas);
        // Fill creates content, which the three pages are then placed under.
        Fill(scrollSnap).pageWidth = 800;
        for (int i = 0; i < 3; i++) Child(scrollSnap.content.gameObject, "Page" + (i + 1));
        // The drag handler and Menu2Controller share this one ScrollSnap.
        Add<DragScroll>(canvas).ScrollSnapControl = scrollSnap;
        var menu2 = Add<Menu2Controller>(canvas);
        menu2.ScrollSnapControl = scrollSnap;
        menu2.PanelMenu1 = Add<CanvasGroup>(menu2.gameObject, "PanelMenu1").gameObject;
        Fill(menu2);
        menu2.PanelMenu2.SetActive(false);
        Add<NewMenuController>(canvas);

        var line = Add<LineRenderer>(canvas, nameof(LineController));
        var lineController = line.gameObject.AddComponent<LineController>();
        Fill(lineController);
        // StarPoints has 4 entries from counts, placed at x 0, 100, 200 and 300, with y
        // alternating 0 and 50 and z at 5.
        for (int i = 0; i < lineController.StarPoints.Length; i++) lineController.StarPoints[i].localPosition = new Vector3(100 * i, 50 * (i % 2), 5);
        Add<SytaDex.SetToZero>(canvas).transform.localPosition = new Vector3(10, 20, 0);

        // Wakes every script on the canvas at once. Prefabs stays inactive because its own active
        // flag is still off.
        canvas.SetActive(true);
    }

    /// <summary>The active objects of the scene, parents before children.</summary>
    public static IEnumerable<GameObject> Active()
    {
        // Depth-first walk that yields an object and then its children. An inactive object drops
        // its whole subtree, so the templates under prefabs never appear.
        IEnumerable<GameObject> Walk(GameObject go) =>
            go.activeSelf ? new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Walk(t.gameObject))) : Enumerable.Empty<GameObject>();
        // ToList takes a snapshot, so later changes to the scene do not alter a list already
        // returned.
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Walk).ToList();
    }

    /// <summary>A copy's name is its prefab's: "LevelRow(Clone)" answers to "LevelRow".</summary>
    public static string NameOf(GameObject go) => go.name.Replace("(Clone)", "");

    /// <summary>The k-th active object of that name.</summary>
    public static GameObject Find(string name, int k = 1) => Active().Where(o => NameOf(o) == name).Skip(k - 1).FirstOrDefault();

    static void Hide(params GameObject[] objects)
    {
        // Children of each object are hidden along with it.
        foreach (var go in objects) go.SetActive(false);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // Passing false keeps local values, so the child sits at its parent's origin.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// When no name is given the child takes the type's name. Add&lt;SoundManager&gt;(canvas) makes
    /// "SoundManager".
    /// </summary>
    static T Add<T>(GameObject parent, string name = null) where T : Component => Child(parent, name ?? typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// The template is filled under its own object.
    /// </summary>
    static T Prefab<T>(string name) where T : Component => Fill(Add<T>(prefabs, name));

    /// <summary>A level row: the level and price under Detail1, the stats under Detail2.</summary>
    static GameObject LevelRow(string name)
    {
        var row = Add<newLevelButtonDetail>(prefabs, name);
        // The limited fills must come first. The full Fill on the next line skips fields that are
        // already set, so these fields stay under Detail1 and Detail2.
        Fill(row, row.Detail1 = Child(row.gameObject, "Detail1"), "LevelText", "icon", "levelnumberText", "ImageButtonStatus", "ButtonStatusText");
        Fill(row, row.Detail2 = Child(row.gameObject, "Detail2"), "firstTextIcons", "infoTexts");
        Fill(row).Decorate.SetActive(false);
        return row.gameObject;
    }

    /// <summary>Gives each unset object field of a script (or only the fields named) its own child object under
    /// <paramref name="under"/>, or a blank asset, as the scene's references would.</summary>
    static T Fill<T>(T script, GameObject under = null, params string[] only) where T : Component
    {
        // Takes public or [SerializeField] fields without [NonSerialized]. GetFields does not
        // return private fields declared in base classes.
        var fields = script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
            .Where(f => only.Length == 0 || only.Contains(f.Name));
        foreach (var f in fields)
        {
            // Fields already wired by Build are kept, so hand-set references win and filling twice
            // is harmless. Value-type fields are never null and are skipped here too.
            if (f.GetValue(script) != null) continue;
            // The key is "Class.field", for example "NewLevelData.Stars", which counts checks
            // before the bare field name.
            var value = Make(f.FieldType, f.Name, script.GetType().Name + "." + f.Name, under ?? script.gameObject);
            // A null from Make, such as for a string, a list or an asset missing from Resources,
            // leaves the field unset.
            if (value != null) f.SetValue(script, value);
        }
        return script;
    }

    static object Make(Type type, string name, string key, GameObject parent)
    {
        // GameObject and Transform fields each get a fresh child named after the field.
        if (type == typeof(GameObject)) return Child(parent, name);
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Child(parent, name).transform;
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
        {
            var component = Child(parent, name).AddComponent(type);
            // A Button gets an Image beside it, and an Image named like a button gets a Button.
            if (component is Button) component.gameObject.AddComponent<Image>();
            if (component is Image && name.Contains("Button")) component.gameObject.AddComponent<Button>();
            // Fills the new component's own fields under its own object, one level deeper.
            return Fill(component);
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type))
            return typeof(Resources).GetMethod(nameof(Resources.Load)).MakeGenericMethod(type).Invoke(null, new object[] { type.Name });
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            // Other engine objects, such as textures and clips, are created blank and named after
            // the field.
            var asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        if (!type.IsArray) return null;
        // Looks up the key first, then the name, then falls back to 3. levelIcons matches by name
        // and gets 7; levelBonusIcons matches neither and gets 3.
        int count = counts.TryGetValue(key, out var c) || counts.TryGetValue(name, out c) ? c : 3;
        var array = Array.CreateInstance(type.GetElementType(), count);
        string element = elementNames.TryGetValue(name, out var e) ? e : name;
        // Element names count from 1, so "Stars1" to "Stars4". Every element goes under the same
        // parent and is made with the array's own key.
        for (int i = 0; i < count; i++) array.SetValue(Make(type.GetElementType(), element + (i + 1), key, parent), i);
        return array;
    }
}
