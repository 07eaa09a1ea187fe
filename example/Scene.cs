// The host's part that a Unity scene would hold: every manager of the game on its GameObject,
// the references the scene would have set (blank placeholders, filled by one pass over the
// fields), then Awake, Start and the frames as the Unity player would run them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Obrenex.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityStandardAssets.ImageEffects;

public static class Scene
{
    /// <summary>
    /// Registry of the one component made for each type, keyed by its exact type; registering a
    /// type again replaces the earlier entry. Get, Placeholder and the lookup passed to World.Build
    /// all read it, and Load empties it first.
    /// </summary>
    static readonly Dictionary<Type, Component> _managers = new Dictionary<Type, Component>();
    /// <summary>
    /// Top-level objects the scene makes, each created inactive and switched on together in Load
    /// only after every reference is filled. Holder also uses this list to tell a scene object from
    /// a prefab or asset object.
    /// </summary>
    static readonly List<GameObject> _roots = new List<GameObject>();

    // Fields the game sets itself while it runs; a scene leaves them empty.
    static readonly HashSet<string> _runtimeOnly = new HashSet<string>
    {
        "MainCharacter._currentCharacterModel", "MainCharacter.CurrentRoad", "MainCharacter.CurrentPath",
        "MainCharacter.CurrentPathModelCurve", "MainCharacter._transform", "CharacterModel._cloneModel",
        "HudCharacter3dModel.CharacterModel", "HudManager.BlurCamera",
    };

    /// <summary>
    /// Looks up by exact type, so a type that was never registered throws KeyNotFoundException; a
    /// base type does not find a registered subclass.
    /// </summary>
    public static T Get<T>() where T : Component
    {
        return (T)_managers[typeof(T)];
    }

    /// <summary>The nearest folder, from the working folder up (else from the program's), that
    /// holds the given path: the project folder, as Unity reads Assets from it.</summary>
    public static string FolderWith(params string[] path)
    {
        // Searches from the working folder first, then from the program's base folder, each time
        // walking up through the parents until GetDirectoryName returns null at the root.
        foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (string d = start; d != null; d = Path.GetDirectoryName(d))
            {
                // Path.Combine(path) joins the segments, so ("Assets", "GamePlay", "Resources")
                // checks d/Assets/GamePlay/Resources.
                if (Directory.Exists(Path.Combine(d, Path.Combine(path))))
                {
                    return d;
                }
            }
        }
        // When no folder holds the path, the working folder comes back anyway, so callers can get
        // a folder without the wanted subfolder.
        return Directory.GetCurrentDirectory();
    }

    /// <summary>Builds the scene, wakes it and runs its first frame.</summary>
    public static void Load(string dataPath, int seed, AutoPlayAction.enumDesignMode designMode)
    {
        Directory.CreateDirectory(dataPath);
        EngineHost.NewScene(dataPath, seed);
        // FolderWith returns the folder that contains the path, so the same segments are appended
        // again to reach the Resources folder itself.
        EngineHost.ResourcesRoot = Path.Combine(FolderWith("Assets", "GamePlay", "Resources"), "Assets", "GamePlay", "Resources");
        // Both registries are emptied so a second Load keeps no managers or roots from the
        // previous scene.
        _managers.Clear();
        _roots.Clear();
        // This must come before any placeholder is made, because Placeholder reads _switchedOn to
        // decide which objects start hidden.
        _switchedOn = SwitchedOnByCode();

        // HudManager first: its Start loads the save before the Start of the screens that read it.
        Manager<HudManager>("HudManager");
        Manager<SaveGame>("SaveGame");
        // The runner gets a physical body of 0.6 × 2 × 0.6 m, placed 1 m up.
        MainCharacter main = Manager<MainCharacter>("MainCharacter");
        main.transform.position = new Vector3(0, 1, 0);
        main._rigidbody = main.gameObject.AddComponent<Rigidbody>();
        BoxCollider body = main.gameObject.AddComponent<BoxCollider>();
        body.size = new Vector3(0.6f, 2f, 0.6f);
        // The light is its own root, so it is switched on with the managers at the end of Load.
        main.MainLight = new GameObject("MainLight").AddComponent<Light>();
        _roots.Add(main.MainLight.gameObject);
        GameObject sound = new GameObject("CharacterSound");
        sound.transform.SetParent(main.transform, false);
        // Registered by hand because it sits on a child of the runner rather than on a root of its
        // own. It goes active with the runner's object.
        _managers[typeof(CharacterSoundPlay)] = sound.AddComponent<CharacterSoundPlay>();
        sound.AddComponent<AudioSource>();

        // The object is named and tagged MainCamera, and it gets real Camera and Blur components,
        // so Placeholder hands this camera to any Camera field.
        CameraControl cam = Manager<CameraControl>("MainCamera");
        cam.tag = "MainCamera";
        cam.gameObject.AddComponent<Camera>();
        cam.gameObject.AddComponent<Blur>();
        cam.transform.position = new Vector3(0, 4, -7);
        cam.transform.rotation = Quaternion.Euler(20, 0, 0);
        // The look-at target is a child of the runner, 1.5 m up and 4 m ahead, so it moves with
        // the runner.
        GameObject lookAt = new GameObject("LookAtTarget");
        lookAt.transform.SetParent(main.transform, false);
        lookAt.transform.localPosition = new Vector3(0, 1.5f, 4);
        cam._lookatTarget = lookAt.transform;
        cam._mainChar = main;
        // The sky's clouds turn with the camera's skybox material.
        SkyboxLayerCloud clouds = cam.gameObject.AddComponent<SkyboxLayerCloud>();
        clouds.Skybox = cam.gameObject.AddComponent<Skybox>();
        clouds.Skybox.material = new Material();
        clouds.Skybox.material.name = "Skybox";

        SunFollow sun = Manager<SunFollow>("SunFollow");
        sun.listSetting = new List<SunFollow.EnvironmentLighting>();
        float[] hours = { 6, 12, 18, 24 };
        // Four lighting keys at 6, 12, 18 and 24 h. The first two use a day factor of 1 and the
        // last two use 0.3; at 18 h, for example, the sky colour is (0.15, 0.21, 0.3) and the
        // light intensity is 0.3.
        for (int i = 0; i < hours.Length; i++)
        {
            SunFollow.EnvironmentLighting l = new SunFollow.EnvironmentLighting();
            float day = i < 2 ? 1f : 0.3f;
            l.SkyColor = new Color(0.5f * day, 0.7f * day, day);
            l.EquatorColor = l.GroundColor = l.FogColor = l.SkyColor;
            l.MainLight = l.SunColor = l.MoonColor = l.SkyboxTintColor = Color.white;
            l.MainLightIntensity = day;
            l.SkyBoxExposure = day;
            l.TimeTarget = hours[i];
            sun.listSetting.Add(l);
        }

        Manager<SegmentManager>("SegmentManager");
        foreach (Type t in new Type[]
        {
            typeof(CoinPool), typeof(TrophyManager), typeof(HighJumpHintPool), typeof(TouchControl),
            typeof(TutorialControl), typeof(AutoPlayAction), typeof(TopHud), typeof(EffectHudQuestComplete),
            typeof(EffectTrickShot), typeof(EffectFlyingCoin), typeof(EffectCoinAdd), typeof(EffectTeleport),
            typeof(CoinEatingEffectManager), typeof(AchivementConfig), typeof(HudShopManager),
            typeof(HudCharacterManager), typeof(HudCharacterChooseManager), typeof(HudSkinManager),
            typeof(HudAvatarManager), typeof(HudCharacter3dModel), typeof(HudDailyReward),
            typeof(ParticalCloudSmokeManager), typeof(ParticalFootManager), typeof(FPSTest),
            typeof(IAPPurchasing), typeof(UnityAdsController), typeof(AdmobController), typeof(GoogleService),
            typeof(IOSGameCenter), typeof(IOSIcloud), typeof(SoundBackGroundManager),
        })
        {
            // Each of these managers gets its own inactive root object, named after its type.
            Manager(t, t.Name);
        }
        // Set before EngineHost.Frame(0), so the managers' Awake and Start already see the chosen
        // mode.
        Get<AutoPlayAction>().DesignMode = designMode;
        // The carousel pages through the cards that HudCharacterManager puts under itself.
        ScrollRect carousel = Get<HudCharacterManager>().gameObject.AddComponent<ScrollRect>();
        // Viewport and content are the manager's own RectTransform, so the cards the manager
        // creates under itself are what the snap pages through.
        carousel.content = carousel.viewport = (RectTransform)carousel.transform;
        Get<HudCharacterManager>().HorizontalScrollSnap = Get<HudCharacterManager>().gameObject.AddComponent<HorizontalScrollSnap>();
        Get<SoundBackGroundManager>().gameObject.AddComponent<AudioSource>();

        // Built before the fill pass. Fill only fills empty fields, so the Text and Image fields
        // set here stay as they are, and each item's other empty fields are filled later.
        ShopItems(Get<HudShopManager>());

        HudManager hud = Get<HudManager>();
        hud.TopHudRectTransform = (RectTransform)Get<TopHud>().transform;
        hud.QuestHudManagerChallenge = QuestRows("QuestHudManagerChallenge", 1f);
        // The in-game rows start faded out: the code fades them in and out for the quest effect.
        hud.QuestHudMangerInGame = QuestRows("QuestHudMangerInGame", 0f);
        // An intro group holding eight caption children, hidden at load.
        hud.IntroText = UiObject("IntroText", hud.transform).AddComponent<CanvasGroup>();
        hud.IntroText.gameObject.SetActive(false);
        for (int i = 1; i <= 8; i++)
        {
            UiObject("IntroCaption" + i, hud.IntroText.transform).AddComponent<CanvasGroup>();
        }
        hud.DailyQuestButtonBoxUpHud = UiObject("DailyQuestButtonBoxUpHud", hud.transform).AddComponent<CanvasGroup>();
        hud.DailyQuestButtonBoxUpHud.gameObject.SetActive(false);
        for (int i = 1; i <= 5; i++)
        {
            UiObject("BoxDay" + i, hud.DailyQuestButtonBoxUpHud.transform);
        }

        // Unlike Get, this lookup returns null for a type that has no manager instead of throwing.
        World.Build(t => _managers.TryGetValue(t, out Component c) ? c : null);

        HashSet<Component> filled = new HashSet<Component>();
        // Repeats until a pass finds no component it has not filled yet. Fill can create new
        // objects with game components of their own, and those need filling too. The set makes
        // sure each component is filled only once.
        for (bool more = true; more;)
        {
            more = false;
            // A copy of the object list is walked, because Fill adds objects to the scene during
            // the walk.
            foreach (GameObject go in new List<GameObject>(EngineHost.AllObjects()))
            {
                foreach (Component c in go.GetComponents<Component>())
                {
                    // Only components declared in the game's own assembly are filled; engine and
                    // UI components are left as they are.
                    if (c.GetType().Assembly == typeof(HudManager).Assembly && filled.Add(c))
                    {
                        Fill(c, c.GetType());
                        more = true;
                    }
                }
            }
        }
        // Nesting by name prefix runs first; the explicit _heldBy pairs below then re-parent their
        // entries and override it.
        NestPanels(Holder(hud));
        foreach (KeyValuePair<string, string> nested in _heldBy)
        {
            // GetField returns null for a name that is not a public field, and that ends in a
            // NullReferenceException here.
            FieldTransform(hud, nested.Key).SetParent(FieldTransform(hud, nested.Value), false);
        }
        // The chest's highlight effects are particle systems in the scene (HudManager plays them).
        hud.ParticalHightlight.gameObject.AddComponent<ParticleSystem>();
        hud.ParticalHightlight_2.gameObject.AddComponent<ParticleSystem>();

        // This also switches on the field holders that Holder added as roots.
        foreach (GameObject root in _roots)
        {
            root.SetActive(true);
        }
        // The store listing holds each product's price, as the design's IAP rows give it.
        UnityEngine.Purchasing.StandInStore.Prices.Clear();
        foreach (GameDesign.FileDesign.SheetIAP.PropertyDetail row in GameDesign.Instance._FileDesign._SheetIAP._propertyDetail)
        {
            UnityEngine.Purchasing.StandInStore.Prices[row.ID] = row.price;
        }
        // The managers are moved into their screens only after this first frame, once Awake and
        // Start have run where they were created.
        EngineHost.Frame(0);
        // Once awake and started, each screen's manager sits in its screen, as in the scene.
        foreach (Component c in new Component[] { Get<HudCharacterManager>(), Get<HudAvatarManager>(), Get<HudSkinManager>(),
            Get<HudCharacterChooseManager>(), Get<HudCharacter3dModel>() })
        {
            // MoveInto carries the manager and its field holder, so hiding the screen hides both.
            MoveInto(c, hud.CharacterHud);
        }
        MoveInto(Get<HudShopManager>(), hud.ShopHud);
        // The daily cards' parts show with the daily panel; the strip's countdown runs on.
        Holder(Get<HudDailyReward>()).SetParent(hud.PanelDailyReward, false);
    }

    // HUD placeholders and the HUD object that holds them in the scene (so the code hides them with it).
    static readonly Dictionary<string, string> _heldBy = new Dictionary<string, string>
    {
        { "PanelTreasure", "EffectTreasureBox" }, { "PanelResult", "EffectTreasureBox" }, { "PanelEffect", "EffectTreasureBox" },
        { "textTitle", "PanelResult" }, { "RewardCoin", "PanelResult" }, { "RewardTrophy", "PanelResult" },
        { "PanelCharacter", "PanelResult" }, { "PanelButtonVideos", "PanelResult" }, { "textCoinReward", "RewardCoin" },
        { "textTrophyReward", "RewardTrophy" }, { "iconTrophyReward", "RewardTrophy" }, { "textCharacterName", "PanelCharacter" },
        { "ReadyEffectText", "ReadyEffectPannel" }, { "DialogIcloudSynText", "DialogIcloudSyn" },
        { "DialogIcloudSynNoticeText", "DialogIcloudSynNotice" }, { "DialogIcloudSynNoticeTitle", "DialogIcloudSynNotice" },
        { "GameOverReviveName", "GameOver2Hud" },
    };

    static Transform FieldTransform(HudManager hud, string name)
    {
        object value = typeof(HudManager).GetField(name).GetValue(hud);
        // The field must hold a GameObject or a Component; any other value makes the cast throw.
        return value is GameObject go ? go.transform : ((Component)value).transform;
    }

    /// <summary>
    /// Null until Load runs, so IsSwitchedPanel cannot be called before the first Load.
    /// </summary>
    static HashSet<string> _switchedOn;

    /// <summary>True for the panels that the code shows and hides (and the main menu).</summary>
    public static bool IsSwitchedPanel(string name)
    {
        // The main menu counts as switched even though SwitchedOnByCode removes it from the set.
        return _switchedOn.Contains(name) || name == "MainMenuHud";
    }

    /// <summary>Names of the scene references that the game's code itself switches on: the scene
    /// keeps those hidden until the code shows them, all but the main menu, shown at load.</summary>
    static HashSet<string> SwitchedOnByCode()
    {
        HashSet<string> names = new HashSet<string>();
        // Group 1 catches X in "X.SetActive(true)" or "X.gameObject.SetActive(true)"; group 3
        // catches X in "ConfigHudAppear(X".
        System.Text.RegularExpressions.Regex on = new System.Text.RegularExpressions.Regex(@"(\w+)(\.gameObject)?\.SetActive\s*\(\s*true\s*\)|ConfigHudAppear\((\w+)");
        // Records alias pairs: "x = HudManager._this.Y;" gives (x, Y), and "CanvasGroup x = Y;"
        // gives (x, Y).
        System.Text.RegularExpressions.Regex alias = new System.Text.RegularExpressions.Regex(@"(\w+)\s*=\s*HudManager\._this\.(\w+)\s*;|CanvasGroup\s+(\w+)\s*=\s*(\w+)\s*;");
        List<string[]> aliases = new List<string[]>();
        // Reads every .cs file under the src folder of the nearest folder that holds src/Tile.
        foreach (string file in Directory.GetFiles(Path.Combine(FolderWith("src", "Tile"), "src"), "*.cs", SearchOption.AllDirectories))
        {
            string text = File.ReadAllText(file);
            foreach (System.Text.RegularExpressions.Match m in on.Matches(text))
            {
                names.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Value);
            }
            foreach (System.Text.RegularExpressions.Match m in alias.Matches(text))
            {
                aliases.Add(m.Groups[1].Success ? new string[] { m.Groups[1].Value, m.Groups[2].Value } : new string[] { m.Groups[3].Value, m.Groups[4].Value });
            }
        }
        // One pass in list order: a switched-on local name marks the field it aliases, so a chain
        // of aliases resolves only when its pairs come in order.
        foreach (string[] a in aliases)
        {
            if (names.Contains(a[0]))
            {
                names.Add(a[1]);
            }
        }
        // Removed so the main menu's placeholder starts active at load.
        names.Remove("MainMenuHud");
        return names;
    }

    static void MoveInto(Component manager, Transform panel)
    {
        // The holder is found before the move, because Holder depends on the manager's current
        // parent and root.
        Transform holder = Holder(manager);
        manager.transform.SetParent(panel, false);
        holder.SetParent(panel, false);
    }

    static T Manager<T>(string name) where T : Component
    {
        return (T)Manager(typeof(T), name);
    }

    static Component Manager(Type type, string name)
    {
        // Created with a RectTransform and inactive; it joins the roots and replaces any earlier
        // manager registered for the same type.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        _roots.Add(go);
        Component c = go.AddComponent(type);
        _managers[type] = c;
        return c;
    }

    static GameObject UiObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // Parented with worldPositionStays false, so its local values are kept.
        go.transform.SetParent(parent, false);
        return go;
    }

    static QuestHudManager QuestRows(string name, float rowAlpha)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        _roots.Add(go);
        QuestHudManager q = go.AddComponent<QuestHudManager>();
        // A non-null empty array, so Fill leaves this field alone.
        q.listQuestHud = new QuestHud[0];
        // The row text colours the scene sets: white for a done quest, light grey for one to do.
        q.completeText = Color.white;
        q.notCompelteText = new Color(0.8f, 0.8f, 0.8f, 1f);
        // Each row fades with its own CanvasGroup and holds its text and tick.
        for (int i = 0; i < 3; i++)
        {
            GameObject row = UiObject("QuestHud" + (i + 1), go.transform);
            QuestHud quest = row.AddComponent<QuestHud>();
            quest.canvasGroup = row.AddComponent<CanvasGroup>();
            quest.canvasGroup.alpha = rowAlpha;
            quest.text = UiObject("text", row.transform).AddComponent<Text>();
            quest.iconComplete = UiObject("iconComplete", row.transform).AddComponent<Image>();
            quest.iconComplete.gameObject.SetActive(false);
        }
        return q;
    }

    /// <summary>The shop's entries, as the scene lays them out: the six IAP products, the
    /// treasure chest and three skip-quest items, and restore purchases; each is its own Button
    /// whose OnClick hands the item to the shop.</summary>
    static void ShopItems(HudShopManager shop)
    {
        List<KeyValuePair<string, HudShopItem.enumTypeShop>> kinds = new List<KeyValuePair<string, HudShopItem.enumTypeShop>>();
        // The order is 6 IAP items, the chest, 3 skip-quest items and restore: 11 entries in all.
        for (int i = 0; i < 6; i++)
        {
            kinds.Add(new KeyValuePair<string, HudShopItem.enumTypeShop>("ShopIAP" + i, HudShopItem.enumTypeShop.IAP));
        }
        kinds.Add(new KeyValuePair<string, HudShopItem.enumTypeShop>("ShopChest", HudShopItem.enumTypeShop.SingleUse));
        for (int i = 1; i <= 3; i++)
        {
            kinds.Add(new KeyValuePair<string, HudShopItem.enumTypeShop>("ShopSkipQuest" + i, HudShopItem.enumTypeShop.SingleUse));
        }
        kinds.Add(new KeyValuePair<string, HudShopItem.enumTypeShop>("ShopRestore", HudShopItem.enumTypeShop.Other));
        int index = 0;
        foreach (KeyValuePair<string, HudShopItem.enumTypeShop> kind in kinds)
        {
            GameObject go = UiObject(kind.Key, shop.transform);
            HudShopItem item = go.AddComponent<HudShopItem>();
            item.typeShop = kind.Value;
            // IAP items take 0 to 5 in order. The chest and restore take 0. A skip-quest item
            // takes the last digit of its name, so "ShopSkipQuest2" gives '2' - '0' = 2.
            item.DesignIndex = kind.Value == HudShopItem.enumTypeShop.IAP ? index++ : kind.Key == "ShopChest" || kind.Value == HudShopItem.enumTypeShop.Other ? 0 : kind.Key[kind.Key.Length - 1] - '0';
            go.AddComponent<Image>();
            item.ButtonBuy = go.AddComponent<Button>();
            item.ButtonBuy.image = go.GetComponent<Image>();
            // item is declared inside the loop, so each button's listener hands the shop its own
            // item.
            item.ButtonBuy.onClick.AddListener(() => shop.OnClicked(item));
            // Its labels are its own children, so a hidden item hides them.
            foreach (FieldInfo f in typeof(HudShopItem).GetFields())
            {
                // Only public fields whose type is exactly Text or Image qualify; each one gets a
                // child named after the field.
                if (f.FieldType == typeof(Text) || f.FieldType == typeof(Image))
                {
                    f.SetValue(item, UiObject(f.Name, go.transform).AddComponent(f.FieldType));
                }
            }
        }
    }

    /// <summary>
    /// The concrete component to make for a base field type, for example an Image for a Graphic
    /// field or a CanvasGroup for a Behaviour field.
    /// </summary>
    static readonly Dictionary<Type, Type> _concrete = new Dictionary<Type, Type>
    {
        { typeof(Collider), typeof(BoxCollider) }, { typeof(Renderer), typeof(MeshRenderer) },
        { typeof(Graphic), typeof(Image) }, { typeof(Selectable), typeof(Button) },
        { typeof(Component), typeof(Transform) }, { typeof(Behaviour), typeof(CanvasGroup) },
    };

    /// <summary>Gives every empty serialized reference of a component a blank placeholder: the
    /// scene's own component where the scene holds one of that game type, else a new object.</summary>
    static void Fill(object owner, Type type)
    {
        // Walks from the type up its base types and stops at MonoBehaviour or object, so engine
        // base fields are never touched. DeclaredOnly makes sure each field is visited once, at
        // the type that declares it.
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Skipped: readonly and NonSerialized fields, private fields without
                // SerializeField, HideInInspector fields, and runtime-only fields keyed as
                // "DeclaringType.field".
                if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    || f.IsDefined(typeof(HideInInspector), true) || _runtimeOnly.Contains(t.Name + "." + f.Name))
                {
                    continue;
                }
                object value = f.GetValue(owner);
                Type ft = f.FieldType;
                // Unity's overloaded == counts a destroyed object as null, so such a field is
                // refilled too.
                if (value == null || (value is UnityEngine.Object uo && uo == null))
                {
                    // When Placeholder returns null, the field stays empty.
                    object made = Placeholder(ft, f.Name, owner as Component);
                    if (made != null)
                    {
                        f.SetValue(owner, made);
                    }
                }
                else if (value is IList list && !(value is Array a && a.Length == 0))
                {
                    foreach (object item in list)
                    {
                        if (item != null && IsPlainSerializable(item.GetType()))
                        {
                            Fill(item, item.GetType());
                        }
                    }
                }
                else if (IsPlainSerializable(ft))
                {
                    Fill(value, ft);
                }
            }
        }
    }

    static bool IsPlainSerializable(Type t)
    {
        // A serializable class from the game's own assembly that is not a Unity object.
        return t.IsClass && t.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.Assembly == typeof(HudManager).Assembly;
    }

    static object Placeholder(Type ft, string name, Component owner)
    {
        if (ft.IsArray)
        {
            // Empty arrays come back as placeholders, and Fill does not descend into empty arrays.
            return Array.CreateInstance(ft.GetElementType(), 0);
        }
        if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(ft);
        }
        // Needs a parameterless constructor; the new object is filled recursively before it is
        // returned.
        if (IsPlainSerializable(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
        {
            object o = Activator.CreateInstance(ft);
            Fill(o, ft);
            return o;
        }
        // Without a component owner, as with fields of nested plain objects, no Unity object is
        // made, because Holder needs a component.
        if (owner == null || !typeof(UnityEngine.Object).IsAssignableFrom(ft))
        {
            return null;
        }
        if (ft == typeof(GameObject))
        {
            GameObject made = UiObject(name, Holder(owner));
            // Stays hidden when the game's code switches that name on itself, so such panels
            // appear only when the code shows them.
            made.SetActive(!_switchedOn.Contains(name));
            return made;
        }
        if (typeof(Component).IsAssignableFrom(ft))
        {
            // A field whose exact type has a manager gets that manager; a Camera field gets the
            // camera on the CameraControl object.
            if (_managers.TryGetValue(ft, out Component known) || (ft == typeof(Camera) && _managers.TryGetValue(typeof(CameraControl), out known)))
            {
                return ft == typeof(Camera) ? known.GetComponent<Camera>() : known;
            }
            Type make = _concrete.TryGetValue(ft, out Type c) ? c : ft;
            // An abstract type with no concrete mapping is left empty.
            if (make.IsAbstract)
            {
                return null;
            }
            GameObject go = UiObject(name, Holder(owner));
            if (make == typeof(ScrollRect))
            {
                ScrollRect scroll = go.AddComponent<ScrollRect>();
                scroll.viewport = (RectTransform)go.transform;
                scroll.content = (RectTransform)UiObject("Content", go.transform).transform;
                return scroll;
            }
            go.SetActive(!_switchedOn.Contains(name));
            if (make == typeof(RectTransform) || make == typeof(Transform))
            {
                // A Transform or RectTransform field gets the placeholder's RectTransform, with a
                // CanvasGroup added beside it.
                go.AddComponent<CanvasGroup>();
                return go.transform;
            }
            if (make == typeof(Button))
            {
                // The Image is added before the Button so it can be wired as the button's image.
                go.AddComponent<Image>();
            }
            Component made = go.AddComponent(make);
            if (make == typeof(Button))
            {
                ((Button)made).image = go.GetComponent<Image>();
            }
            return made;
        }
        // Any other Unity object, such as an asset, is made with its parameterless constructor and
        // named after its field.
        if (ft.IsAbstract || ft.GetConstructor(Type.EmptyTypes) == null)
        {
            return null;
        }
        UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(ft);
        asset.name = name;
        return asset;
    }

    /// <summary>Where a component's placeholders go: beside a scene manager (so the children
    /// that the code counts stay its own), inside a prefab's object.</summary>
    static Transform Holder(Component owner)
    {
        // An owner whose root is not among the scene roots belongs to a prefab or asset, so its
        // placeholders go inside its own object.
        if (!_roots.Contains(owner.transform.root.gameObject))
        {
            return owner.transform;
        }
        // Otherwise the holder is a sibling named "<object> fields" under the same parent; for a
        // root manager it becomes a separate root.
        string name = owner.gameObject.name + " fields";
        Transform parent = owner.transform.parent;
        Transform found = parent != null ? parent.Find(name) : null;
        if (found == null)
        {
            // Found by name among the roots; when several share the name, the last one wins.
            foreach (GameObject root in _roots)
            {
                if (root.name == name)
                {
                    found = root.transform;
                }
            }
        }
        if (found == null)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            // A holder created as a root starts inactive and is switched on with the others at the
            // end of Load.
            if (parent == null)
            {
                go.SetActive(false);
                _roots.Add(go);
            }
            found = go.transform;
        }
        return found;
    }

    /// <summary>Puts each HUD placeholder under the "…Hud" panel whose name it starts with (the
    /// part before "Hud"), as the scene's hierarchy would hold it, so a hidden panel hides its content.</summary>
    static void NestPanels(Transform hud)
    {
        // The children are copied first, because SetParent during the walk would change the
        // children of hud.
        List<Transform> items = new List<Transform>();
        foreach (Transform t in hud)
        {
            items.Add(t);
        }
        foreach (Transform t in items)
        {
            Transform best = null;
            int bestLength = 0;
            foreach (Transform p in items)
            {
                if (!p.name.EndsWith("Hud"))
                {
                    continue;
                }
                string stem = p.name.Substring(0, p.name.Length - 3);
                // The winner is the longest stem (panel name minus "Hud", at least 4 characters)
                // that the item's name starts with. For "GameOver2Title", "GameOver2Hud" (stem of
                // 9) beats "GameOverHud" (stem of 8). An item whose name the panel's name starts
                // with, such as "GameOver", stays put. Panels can nest under panels too.
                if (p != t && stem.Length >= 4 && stem.Length > bestLength && t.name.StartsWith(stem) && t.name != p.name
                    && !(p.name.StartsWith(t.name)))
                {
                    best = p;
                    bestLength = stem.Length;
                }
            }
            if (best != null)
            {
                t.SetParent(best, false);
            }
        }
    }
}
