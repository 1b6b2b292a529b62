using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using BE;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes of the game as the engine loads them from the build: each object made
/// inactive, its fields filled as the scene file fills them, the structure and data the scripts
/// look up added, then the objects switched on in order.
/// </summary>
public static class Scenes
{
    public static float Aspect = 16f / 9f;

    static List<Component> built = new List<Component>();

    // GameObject fields that show when the scene opens; every other one starts hidden.
    static string[] shownFields = { "SpinButton", "SlotPanel", "mysteryBoxImage" };

    public static void Register()
    {
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("MainMenu", MainMenu);
        for (int theme = 1; theme <= 4; theme++)
            Engine.AddScene("Theme" + theme, Theme);
    }

    static void Splash()
    {
        Add<Camera>("Main Camera").aspect = Aspect;
        Add<SplashScript>("SplashScript");
        Open();
    }

    static void MainMenu()
    {
        AddCamera();
        Add<SoundManager>("SoundManager").gameObject.AddComponent<AudioSource>();
        Add<LoadingScript>("LoadingScript");
        RateAndReviewPanel rate = Add<RateAndReviewPanel>("RateAndReviewPanel");
        rate.ANDROID_RATE_URL = "market://details?id=com.example.slots";
        rate.IOS_RATE_URL = "itms-apps://apps.apple.com/app/id000000000";
        MystryBoxScript box = Add<MystryBoxScript>("MystryBoxScript");
        Child(box.transform, "Backdrop", false);
        Add<HeyzapAdsManager>("HeyzapAdsManager");
        Add<AdsManager>("AdsManager").moreGamesURL = "https://example.com/more-games";
        Add<ShopManager>("ShopManager");

        MenuManager menu = Add<MenuManager>("MenuManager");
        menu.dailyBonusTimerText = Child(Child(menu.transform, "DailyBonusTimer", true).transform, "dailyBonusTimerText", true).AddComponent<Text>();
        menu.listOfLevels = new List<Button>();
        for (int i = 1; i <= 4; i++)
        {
            Button level = Child(menu.transform, "Theme" + i, true).AddComponent<Button>();
            level.interactable = false;
            Child(level.transform, "Lock", true);
            menu.listOfLevels.Add(level);
        }
        menu._promoData.Add(new PromoData { promoCode = "WELCOME", promoValue = 10000 });
        menu._promoData.Add(new PromoData { promoCode = "BIGWIN", promoValue = 50000 });
        Fill(menu);
        menu.panelScales.Add(new PanelPositions { panelTransform = (RectTransform)menu.SettingsPanel.transform, ratio16_9 = new Vector3(1, 1, 1), ratio4_3 = new Vector3(0.9f, 0.9f, 1) });

        DailyBonusScreen bonus = Add<DailyBonusScreen>("DailyBonusScreen");
        bonus.bonusTimer = menu.dailyBonusTimerText;
        bonus.itemsParent = Child(bonus.transform, "itemsParent", true);
        for (int day = 1; day <= 6; day++)
        {
            Transform item = Child(bonus.itemsParent.transform, "Day" + day, true).transform;
            Child(item, "Selected", false);
            Transform back = Child(item, "Back", true).transform;
            back.gameObject.AddComponent<Image>();
            Child(back, "DailyBonusValue", true).AddComponent<Text>();
        }

        SpinWheel wheel = Add<SpinWheel>("SpinWheel");
        wheel.prize = new List<int> { 500, 1000, 1500, 2000, 2500, 5000, 7500, 10000 };
        wheel.animationCurves = new List<AnimationCurve> { AnimationCurve.Linear(0, 0, 1, 1), AnimationCurve.EaseInOut(0, 0, 1, 1), AnimationCurve.EaseInOut(0, 0, 1, 1) };
        wheel.spinButton = Child(wheel.transform, "spinButton", true).AddComponent<Button>();
        wheel.spinButton.gameObject.AddComponent<Image>();

        SpecialOfferScript offer = Add<SpecialOfferScript>("SpecialOfferScript");
        offer.offerTimerText = menu.offerTimerText;
        Add<PlayerData>("PlayerData");

        ScriptSnap snap = Add<ScriptSnap>("ScriptSnap");
        snap.gameObject.AddComponent<ScrollRect>();
        Transform content = Child(Child(snap.transform, "Viewport", true).transform, "Content", true).transform;
        content.gameObject.AddComponent<HorizontalLayoutGroup>();
        ((RectTransform)content).sizeDelta = new Vector2(2400, 600);
        for (int page = 1; page <= 4; page++)
            Child(content, "Page" + page, true);
        Child(snap.transform, "nextButton", true).AddComponent<Button>();
        Child(snap.transform, "prevButton", true).AddComponent<Button>();
        snap.stations = new List<float> { 0, -600, -1200, -1800 };
        Add<RotateScript>("Decoration");

        MystryBoxFill(box);
        Open();
    }

    static void MystryBoxFill(MystryBoxScript box)
    {
        Fill(box);
        for (int i = 0; i < 3; i++)
        {
            GameObject b = Child(box.boxParent, "Box" + (i + 1), true);
            b.AddComponent<Image>();
            Child(b.transform, "taken", false);
            Child(b.transform, "remaining", true);
            Child(box.openButtonParent, "Open" + (i + 1), true).AddComponent<Button>();
        }
        box.mysteryBoxImage.AddComponent<Animation>();
        Child(box.mysteryAnimationObject.transform, "Closed", true);
        GameObject opened = Child(box.mysteryAnimationObject.transform, "Opened", false);
        opened.AddComponent<Image>();
        Transform label = Child(opened.transform, "Label", true).transform;
        Child(label, "Icon", true);
        Child(label, "Amount", true).AddComponent<Text>();
    }

    static void Theme()
    {
        AddCamera();
        ResolutionManager resolution = Add<ResolutionManager>("ResolutionManager");
        Add<SlotGame>("SlotGame");
        Add<PlayerData>("PlayerData");
        SceneSlotGame scene = Add<SceneSlotGame>("SceneSlotGame");
        scene.SpinButton = Child(scene.transform, "SpinButton", true);
        scene.SpinButton.AddComponent<Image>();
        scene.StopButton = Child(scene.transform, "StopButton", false);
        scene.StopButton.AddComponent<Button>();
        scene.AutoSpinSliderPanel = Child(scene.transform, "AutoSpinSliderPanel", false);
        scene.AutoSpinSliderPanel.AddComponent<Animation>();
        scene.NewThemeUnlockedSprites = new Sprite[4];
        for (int i = 0; i < 4; i++)
            scene.NewThemeUnlockedSprites[i] = new Sprite { name = "Theme" + (i + 1) };
        Fill(scene);
        scene.userButtons.Add(scene.betPlusButton);
        scene.userButtons.Add(scene.betMinusButton);
        foreach (string button in new[] { "LinesButton", "MaxLineButton", "MaxBetButton", "PaytableButton" })
            scene.userButtons.Add(Child(scene.transform, button, true).AddComponent<Button>());
        Add<UIDoubleGame>("UIDoubleGame");
        Add<UISGOption>("UISGOption");
        Add<ShopManager>("ShopManager").ShopPanel = scene.ShopPanel;
        Fill(resolution);
        resolution.listOfObjectsToResize.Add(new ObjectsToResize { theObject = scene.SlotPanel, scaleForIPad = 0.9f, scaleForOthers = 1f });
        resolution.listOfObjectsToReposition.Add(new ObjectsToReposition { theObject = scene.SpinButton, PosForIPad = new Vector2(0, -380), PosForOthers = new Vector2(0, -420) });
        Open();
    }

    static void AddCamera()
    {
        Camera camera = Add<Camera>("Main Camera");
        camera.aspect = Aspect;
        AudioSource music = camera.gameObject.AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "music" };
        music.loop = true;
        music.enabled = false;
    }

    static T Add<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        built.Add(component);
        return component;
    }

    static GameObject Child(Transform parent, string name, bool active)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    // Fills the fields the scene file would: a missing object, component, clip or sprite is made
    // (named after its field), a missing list is empty, and a component of the scene is used
    // where one of the field's type was built.
    static void Fill(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (f.GetValue(c) != null)
                continue;
            object value = null;
            if (t == typeof(GameObject))
                value = Child(c.transform, f.Name, Array.IndexOf(shownFields, f.Name) >= 0);
            else if (typeof(Transform).IsAssignableFrom(t))
                value = Child(c.transform, f.Name, true).transform;
            else if (typeof(Component).IsAssignableFrom(t))
                value = built.Find(b => t.IsInstanceOfType(b)) ?? Child(c.transform, f.Name, true).AddComponent(t);
            else if (t == typeof(AudioClip) || t == typeof(Sprite))
            {
                value = Activator.CreateInstance(t);
                ((UnityEngine.Object)value).name = f.Name;
            }
            else if (typeof(IList).IsAssignableFrom(t) && !t.IsArray)
                value = Activator.CreateInstance(t);
            if (value != null)
                f.SetValue(c, value);
        }
        if (c is PlayerData player)
            player.xpText.text = "0";
    }

    static void Open()
    {
        Component[] scene = built.ToArray();
        built.Clear();
        foreach (Component c in scene)
            Fill(c);
        foreach (Component c in scene)
            c.gameObject.SetActive(true);
    }
}
