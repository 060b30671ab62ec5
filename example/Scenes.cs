// Unity's part: the Load scene and GameScene, built in code as Unity would load them, each field
// pointing where the scripts expect. A scene is built inactive and then set active, so Awake runs
// on a whole scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builders share sceneRoots: each root made with Root waits inactive until Open switches all of
/// them on together.
/// </summary>
public static class Scenes
{
    // 3 clothes of each type, in the order of ClothesType, the first the starter item:
    // "name price style:level ...".
    static readonly string[][] clothes =
    {
        new[] { "AmyHair 0 Lovely:C Fresh:B", "RoseHair 200 Elegant:B Lovely:A", "LunaHair 400 Cool:A Sexy:B Elegant:S" },
        new[] { "AmyTop 0 Lovely:B Fresh:C", "RoseTop 300 Lovely:A Cool:B", "LunaTop 500 Sexy:A Elegant:A Cool:S" },
        new[] { "AmyJeans 0 Cool:C Fresh:C", "RoseSkirt 250 Lovely:B Fresh:A", "LunaPants 450 Elegant:A Sexy:S" },
        new[] { "AmySneakers 0 Fresh:B Cool:B", "RoseFlats 150 Lovely:B Elegant:C", "LunaHeels 350 Sexy:A Elegant:B Cool:A" },
        new[] { "AmyEarrings 0 Lovely:C Elegant:C", "RoseStuds 100 Fresh:B", "LunaHoops 300 Cool:B Sexy:B Elegant:A" },
    };

    /// <summary>
    /// Roots made since the last Open; each builder ends with Open, or its roots would stay hidden
    /// and be switched on with the next scene's.
    /// </summary>
    static readonly List<GameObject> sceneRoots = new List<GameObject>();

    // Empties the world, loads the Load scene and starts it, as the splash animation would.
    public static void Start()
    {
        // The roots are copied before destroying, so the loop does not walk the collection it
        // removes from.
        foreach (GameObject g in EngineLoop.roots.ToList()) UnityEngine.Object.DestroyImmediate(g);
        SceneManager.builders["Load"] = BuildLoad;
        // SceneManager looks these up by scene name, so loading either scene later rebuilds it
        // from code.
        SceneManager.builders["GameScene"] = BuildGame;
        BuildLoad();
        // Open at the end of BuildLoad has already activated the scene, so LoadController's Awake
        // has run before CallStart.
        UnityEngine.Object.FindObjectOfType<LoadController>().CallStart();
    }

    static void BuildLoad()
    {
        var catalogue = new GameObject("Catalogue");
        // The catalogue is not a scene root, so Open never activates it; its items are only
        // originals for the pool to copy.
        catalogue.SetActive(false);
        var pool = Root("Pool").AddComponent<CreatPoolClothes>();
        pool.listClothLoad = new List<ListTypeCloth>();
        // Enum order is Hair, Tops, Pants, Shoes, Earring, so index i of listClothLoad and of
        // clothes is (ClothesType)i, which Wear relies on.
        foreach (ClothesType type in Enum.GetValues(typeof(ClothesType)))
        {
            var list = new ListTypeCloth { listTypeString = type.ToString(), listCloth = new List<GameObject>() };
            // For "RoseTop 300 Lovely:A Cool:B", w[0] is the name, w[1] the price 300, and w[2]
            // onward the two style:level pairs.
            foreach (string[] w in clothes[(int)type].Select(c => c.Split(' ')))
            {
                var cloth = Obj(w[0], catalogue.transform).AddComponent<ClothesItem>();
                cloth.clothName = w[0];
                cloth.clothPrice = int.Parse(w[1]);
                cloth.uiIcon = new Sprite(w[0] + "Icon");
                // Only the first style is used, giving "The RoseTop, for a Lovely look."
                cloth.introduction = "The " + w[0] + ", for a " + w[2].Split(':')[0] + " look.";
                // Enum.Parse throws on an unknown name, so every style must be a ClothesFeatures
                // name and every level one of C, B, A, S.
                cloth.attributesList = w.Skip(2).Select(a => a.Split(':')).Select(a => new ClothAttribute
                {
                    clotheFeature = Enum.Parse<ClothesFeatures>(a[0]),
                    clotheFeatureLevel = Enum.Parse<ClothFeatureLevel>(a[1]),
                }).ToList();
                // The list holds the catalogue object; CreatPool later swaps each entry for a copy
                // under the pool.
                list.listCloth.Add(cloth.gameObject);
            }
            pool.listClothLoad.Add(list);
        }

        var load = Root("LoadUI").AddComponent<LoadController>();
        // Assigned before Fill, which skips fields already set.
        load.poolClothes = pool.gameObject;
        Fill(load);
        // The bar image moves under progressObj, so the bar shows and hides with it.
        Under(load.progressObj, load.imgProgress);
        // Fill leaves GameObject fields inactive; the progress object must show from the start.
        load.progressObj.SetActive(true);
        Open();
    }

    static void BuildGame()
    {
        var player = Root("Player").AddComponent<PlayerController>();
        player.girlAnim = Obj("Girl", player.transform).AddComponent<Animator>();
        player.girlAnim.gameObject.AddComponent<PlayerAniController>();
        // The girl starts hidden and PlayerController shows her; her PlayerAniController stays
        // unawakened until then.
        player.girlAnim.gameObject.SetActive(false);

        var audio = Root("AudioManager").AddComponent<AudioManager>();
        Fill(audio);
        // Fill gave the sources children and the clips blank clips; the music source starts on the
        // main background.
        audio.musicSource.clip = audio.mainBackground;

        // Campus Day costs 10, pays 100 and drops Tops index 1, which is RoseTop in the clothes
        // table.
        Root("MissionsController").AddComponent<MissionsController>().chapterMissions = new List<Mission>
        {
            Stage("Campus Day", 10, 100, ClothesType.Tops, 1, ClothesFeatures.Lovely, ClothesFeatures.Fresh, ClothesFeatures.Cool),
            Stage("City Walk", 15, 200, ClothesType.Pants, 2, ClothesFeatures.Elegant, ClothesFeatures.Cool),
            Stage("Night Party", 20, 300, ClothesType.Earring, 2, ClothesFeatures.Sexy, ClothesFeatures.Elegant, ClothesFeatures.Lovely),
        };

        var ui = Root("GameSceneUI").AddComponent<GameSceneUI>();
        Transform root = ui.transform;
        Transform templates = Obj("Templates", root).transform;
        // Inactive, so the item and list templates under it are never shown and stay unawakened;
        // scripts copy them.
        templates.gameObject.SetActive(false);
        // Each panel starts inactive; its object goes to GameSceneUI through out, and its script
        // is returned for wiring.
        var talk = Panel<RepeatStateMachine>("talkingPanel", root, out ui.talkingPanel);
        var menu = Panel<MainPanelUI>("mainPanel", root, out ui.mainPanel);
        var setting = Panel<SettingPanelUI>("settingPanel", root, out ui.settingPanel);
        var wardrobe = Panel<WardrobeUI>("wardrobePanel", root, out ui.wardrobePanel);
        var info = Panel<ClothInfoDetailsUI>("clothInfoPanel", root, out ui.clothInfoPanel);
        var dressing = ui.freeDressing = Panel<FreeDressingUI>("freeDressingPanel", root, out ui.freeDressingPanel);
        var journey = Panel<JourneyUI>("JourneyPlayPanel", root, out ui.JourneyPlayPanel);
        Panel<MoreTipsUI>("MoreTipsPanel", root, out ui.MoreTipsPanel);
        var gain = ui.howToGain = Panel<HowToGainUI>("HowGainPanel", root, out ui.HowGainPanel);
        var vs = Panel<JourneyVSUI>("JourneyVSPanel", root, out ui.JourneyVSPanel);
        var store = Panel<ClothStoreUI>("ClothStorePanel", root, out ui.ClothStorePanel);
        // Runs after the panels are assigned, so only the remaining fields, such as lifePanel read
        // below, get new children.
        Fill(ui);
        // The main menu is the one panel open when the scene starts.
        ui.mainPanel.SetActive(true);
        player.repeatMachine = talk;
        Fill(talk);

        menu.lifePanel = ui.lifePanel;
        // Three buttons, one per mission, set by hand because Fill gives arrays only two elements.
        menu.stageButtons = Enumerable.Range(0, 3).Select(i => (GameObject)Child("stageButton" + i, typeof(GameObject), ui.mainPanel.transform)).ToArray();
        Fill(menu);

        Fill(setting);
        // Wired after Fill has made the sliders; setting a slider's value then calls the matching
        // handler.
        setting.musicSlider.onChange = setting.OnMusicStatusChange;
        setting.soundSlider.onChange = setting.OnSoundStatusChange;

        var wardrobeItem = Obj("WardrobeItem", templates).AddComponent<ClothesItemUI>();
        Fill(wardrobeItem);
        // The two backgrounds and two labels move under attributePanel, so the whole attribute
        // area hides at once.
        Under(wardrobeItem.attributePanel, wardrobeItem.attibuteBG.Concat<Component>(wardrobeItem.attibuteLbl).ToArray());
        wardrobe.listItemObj = wardrobeItem.gameObject;
        // WardrobeUI.Awake copies this template beside itself once per clothing type and fills the
        // copy's Grid.
        wardrobe.clothListParent = ListTemplate("WardrobeList", ui.wardrobePanel.transform);
        // Fill gives clothListPanels an empty list, which WardrobeUI.Awake appends to.
        Fill(wardrobe);

        info.wardrobePanel = ui.wardrobePanel;
        info.clothInfoPanel = ui.clothInfoPanel;
        info.howToGain = gain;
        // A row template: a label for the feature with a Level sprite child.
        info.attibuteObj = Obj("AttributeRow", templates);
        info.attibuteObj.AddComponent<UILabel>();
        Obj("Level", info.attibuteObj.transform).AddComponent<UISprite>();
        Fill(info);
        info.IntroductionInfo.SetActive(true);
        Under(info.IntroductionInfo, info.clothIntroductionString);
        // The attribute parent gets a grid so the rows can be laid out, and moves under
        // AttributesInfo.
        Under(info.AttributesInfo, info.attibuteParent.gameObject.AddComponent<UIGrid>());

        // Fill would not set this field, since ClothStoreUI is neither a UnityEngine type nor
        // named UI*.
        gain.storeUI = store;
        Fill(gain);

        store.mainPanel = ui.mainPanel;
        // Five tabs, one per clothing type; Fill alone would leave the list empty.
        store.tabSelecteds = Enumerable.Range(0, 5).Select(i => (GameObject)Child("tab" + i, typeof(GameObject), store.transform)).ToList();
        store.clothListParent = ListTemplate("StoreList", store.transform);
        var storeItem = Obj("StoreItem", templates).AddComponent<StoreItemUI>();
        Fill(storeItem);
        storeItem.priceObj.SetActive(true);
        Under(storeItem.priceObj, storeItem.coinLbl);
        store.listItemObj = storeItem.gameObject;
        Fill(store);
        // The confirm panel's icon, name and price move under it, so it shows and hides as one.
        Under(store.confirmPanel, store.iconConfirmSprite, store.clothConfirmName, store.clothCoinLabel);

        dressing.mainPanel = ui.mainPanel;
        dressing.freeDressingPanel = ui.freeDressingPanel;
        // Unlike the wardrobe and store lists, this template sits under Templates rather than in
        // its panel.
        dressing.clothListParent = ListTemplate("DressingList", templates);
        var dressingItem = Obj("DressingItem", templates).AddComponent<FreeDressingClothItemUI>();
        Fill(dressingItem);
        dressing.listItemObj = dressingItem.gameObject;
        Fill(dressing);

        journey.freeDressing = dressing;
        journey.RewardItemObj = Obj("RewardItem", templates);
        Obj("NameLbl", journey.RewardItemObj.transform).AddComponent<UILabel>();
        Obj("IconSprite", journey.RewardItemObj.transform).AddComponent<UI2DSprite>();
        Fill(journey);
        // Added after Fill, which created RewardParend, so the reward items can be laid out.
        journey.RewardParend.gameObject.AddComponent<UIGrid>();

        // Three slots; no stage below has more than three styles. Fill never touches enum arrays.
        vs.targetFeatures = new ClothesFeatures[3];
        Fill(vs);
        // Each result group's widgets go under their object, so pk, win, fail and over screens
        // toggle as units.
        Under(vs.pkObj, vs.featurelbl, vs.featureScorelbl, vs.totalScore, vs.progressBar);
        Under(vs.winObj, vs.winScoreLbl);
        Under(vs.failObj, vs.failScoreLbl);
        Under(vs.overObj, vs.overScoreSprite, vs.overScoreLbl);
        Open();
    }

    /// <summary>
    /// The attributes carry only a feature, so their level is the default C; each stage drops one
    /// cloth.
    /// </summary>
    static Mission Stage(string title, int cost, int reward, ClothesType dropType, int dropIndex, params ClothesFeatures[] styles)
    {
        return new Mission
        {
            missionTitle = title,
            cost = cost,
            rewardCoins = reward,
            attribute = styles.Select(s => new ClothAttribute { clotheFeature = s }).ToList(),
            dropCloth = new List<DropCloth> { new DropCloth { type = dropType, index = dropIndex } },
        };
    }

    static GameObject Root(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        sceneRoots.Add(g);
        return g;
    }

    static void Open()
    {
        // Roots activate in the order Root created them, then the list is emptied for the next
        // scene.
        sceneRoots.ForEach(g => g.SetActive(true));
        sceneRoots.Clear();
    }

    static GameObject Obj(string name, Transform parent)
    {
        var g = new GameObject(name);
        // Created active but under an inactive parent, so it stays hidden until its root opens.
        g.transform.parent = parent;
        return g;
    }

    static T Panel<T>(string name, Transform parent, out GameObject panel) where T : Component
    {
        panel = Obj(name, parent);
        // Inactive first, so the script added next keeps from awakening until the panel is shown.
        panel.SetActive(false);
        return panel.AddComponent<T>();
    }

    // A list panel template, inactive, its first child "Grid".
    static Transform ListTemplate(string name, Transform parent)
    {
        GameObject list = Obj(name, parent);
        // The child must be named "Grid": WardrobeUI finds it by that name in each copy.
        Obj("Grid", list.transform).AddComponent<UIGrid>();
        list.SetActive(false);
        return list.transform;
    }

    static void Under(GameObject parent, params Component[] items)
    {
        // Moving a component moves its whole object.
        foreach (Component c in items) c.transform.parent = parent.transform;
    }

    // Gives each unset public field of c a child object named after it: GameObjects start
    // inactive, widgets active; arrays get two, lists start empty.
    static void Fill(Component c)
    {
        // DeclaredOnly: fields inherited from a base class are left alone.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            Type t = f.FieldType;
            // Set fields are skipped, which is why builders assign fields before calling Fill.
            if (f.GetValue(c) != null) continue;
            // A widget array field such as attibuteLbl gets children attibuteLbl0 and
            // attibuteLbl1.
            if (t.IsArray && Widget(t.GetElementType()))
            {
                Array a = Array.CreateInstance(t.GetElementType(), 2);
                for (int i = 0; i < a.Length; i++) a.SetValue(Child(f.Name + i, t.GetElementType(), c.transform), i);
                f.SetValue(c, a);
            }
            else if (t.IsGenericType) f.SetValue(c, Activator.CreateInstance(t));
            else if (Widget(t)) f.SetValue(c, Child(f.Name, t, c.transform));
        }
    }

    static bool Widget(Type t)
    {
        // Unity types such as GameObject, Transform, AudioSource and AudioClip, or widgets named
        // UI*; game scripts like ClothStoreUI don't qualify.
        return typeof(UnityEngine.Object).IsAssignableFrom(t) && (t.Namespace == "UnityEngine" || t.Name.StartsWith("UI"));
    }

    static object Child(string name, Type t, Transform parent)
    {
        // A blank clip with no samples, which an AudioSource treats as never ending.
        if (t == typeof(AudioClip)) return AudioClip.Create(name, 0, 1, 44100, false);
        GameObject g = Obj(name, parent);
        if (t == typeof(GameObject)) g.SetActive(false);
        // GameObjects start inactive, Transforms return the new object's transform, and other
        // types are added as a component.
        return t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : g.AddComponent(t);
    }
}
