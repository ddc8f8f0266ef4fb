using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Host
{
    // Builds the scene that the Unity scene asset would hold: the root components, and a new object for every
    // serialized reference still null (public or [SerializeField] fields of a Unity object type, arrays and lists of them).
    // - A field of a root component gets a new root object; deeper fields get a child of the holder's object.
    // - The object is named after the field; a component type gets an object with that component, filled in turn.
    // - Along one path each type is made once, so filling ends: a field whose type is already on the path points at the
    //   holder above it of that type, as a part of a prefab refers to its root (a tile's buttons to their TilePrefab; an
    //   abstract type, at the holder of a type deriving from it: a camp's info button to its camp), or stays null when none
    //   is above it.
    // - An enum field left at its first value takes the member that its object's name names (a tile's _confirmButton is
    //   in Confirm mode, its _rotateButton in Rotate mode).
    // - A field whose name contains "prefab", or that the code instantiates as a template (Templates), gets an asset
    //   (outside the scene, never woken), as prefabs are; the scene's own objects named *Prefab (InScene: the
    //   encyclopedia pages, the story's two pages and the card details' card, the map's corruption bar, the boss health bar,
    //   a camp's info button, shown on the camp when it is selected) stay in the scene or their prefab, and so does the card view
    //   (CardPrefab) of a card holder (a *Card*Prefab: a hand card, a shop card, a crown-shop offer, an encyclopedia card,
    //   a card preview).
    // - A null array or list of a Unity object type, or of a [Serializable] class or struct of the game, gets one new
    //   element (or as many as Counts gives: the map's grid of node slots, a tile border sprite a direction); an empty list
    //   made with a capacity gets that many (named "x", "x (1)"...); other non-null ones are kept. A prefab list of an
    //   abstract or base type (the unit containers' Entity3DPrefab, searched by the name the data gives) holds one prefab of each
    //   type deriving from it, named after it.
    // - An empty list of an abstract type whose plain type (its name without Base: WeatherPrefab for BaseWeatherPrefab) carries
    //   an enum field named after its enum holds one of that plain type for each member but the first (none), named after
    //   it: WeatherController.Weathers holds a rain effect in WeatherType.Rain.
    // - A field named after a GameObject or Button field of its holder and more (ConfirmWindowTitleText, ConfirmWindow_ConfirmButton after
    //   ConfirmWindow; _rewardButtonText after _rewardButton) is a part of that object and sits in it: the settings' confirm hides its
    //   texts and buttons with it, a button its label.
    // - A button's container (a GameObject field named *ButtonContainer) holds that button (_wishlistButtonContainer the
    //   WishListButtonPrefab), whose Button the asset wires to its *_onClick method (AddToWishList_onClick).
    // - The bookmarks of one holder (its fields of a type with a public Toggle, the encyclopedia's group and mode bookmarks)
    //   share one ToggleGroup on the holder: turning one on turns the others off.
    // - A public method that the asset wires to the pointer entering or leaving its object, or to a drag beginning or ending on
    //   it (Event_OnMouseOver, OnMouse_Enter, Event_BeginDrag...), is called on that event, as the asset's EventTrigger does
    //   (PointerHooks). What only the pointer's hooks turn on starts off (Off: the redraw button's outline), and what only the
    //   code shows starts hidden (Inactive: the map's "in construction" overlay, which the info panel shows on a node closed in
    //   the demo; an elements table cell's highlight, shown while a cell after it in its row or column is pointed at).
    // - A click that the asset wires to a method (Wired) calls it: a holder's button field a method of the scene's component of
    //   that type (the player bar's map button MapViewer.ChangeState), and a component whose own object is its button, through
    //   a Button on it, its own method (the redraw button's OnClick_ResetHand).
    // - A value that the asset gives a serialized field (Values): where the elements table's first cell is, and the offset
    //   from one cell to the next.
    // - A component that takes pointer events (IEventSystemHandler) is on a UI object, with a RectTransform, as in its prefab.
    // - A null Gradient is a new default one, as the engine never leaves a serialized one null.
    // - A field of a type that moves or shapes its holder (RectTransform, Rigidbody, CanvasGroup: Own, and a game component
    //   that keeps its holder's own RectTransform, such as CurveFly) named after its type (RectTransform, _rectTransform,
    //   Rigidbody, CurveFly) is its holder's own, as in a prefab: a unit's body moves the unit, a card flies and is
    //   destroyed itself. A field whose name says "prefab" stays a template. These are the holder's own too, as in the asset
    //   (Owned): MainController's CanvasRaycaster, the raycaster of the Main root's canvas, which holds the mission UI (the
    //   discard pile that a dragged card is dropped on), and a tooltip's background, by which the code places the tooltip,
    //   so it moves away with the tooltip when its container hides it.
    // - A text the host makes (Text, TMP_Text) is one unit square: the code sizes texts by their scale (a wave timer's text
    //   is 24 to 36 times its size, UiSettings), so the engine's default of 100 would cover the screen and take every click.
    // - A field is made of the subtype that its prefab names after itself (BossTrixturghPrefab2D's boss animator is a
    //   BossTrixturghAnimator), as the prefab asset holds it.
    // - Abstract types and interfaces stay null. Sprites, materials and other assets are blank placeholders; a stand-in
    //   player (VideoPlayer, AudioSource) gets a blank clip, as the scene gives it one.
    // - A class with a static Instance is a scene singleton: the scene holds one, and every field of its type points at it;
    //   so do the fields of the types that SceneStateController's own fields name (one WindowController, one PlayerBar...).
    // - The controllers that sit behind the state roots (Placed) and the scene-wide singletons (SceneWide, and every
    //   window with a static Instance, which the states share) are put in the scene; each
    //   scene-wide one gets a root of its own, and every field of its type points at it (one NotifyWindow and one
    //   crown shop, which the tutorial, the menu, the map and the player bar share).
    // - An object whose parent the code switches on and off (Boxed) sits in a box of its own under its holder.
    // - A component that the code looks up beside a filled object (GetComponent*) or by its static Instance, rather than
    //   through a field, is added to it (Attached); its own fields of the types already on that object point at them.
    //   A type that looks up a component beside itself gets it (Beside: a highlight component's SpriteRenderer, which shows
    //   a blank sprite named after the prefab, its art); a prefab whose code gathers a component from its children holds
    //   one child with it (InChildren: the highlight image of a building, tower, castle part, camp or road, whose
    //   sprite's shape gives the PolygonCollider2D that clicks and drops hit).
    // - What starts inactive, as in the scene asset: the state roots that SceneStateController switches (its GameObject
    //   fields, the PlayerBar and the canvas camera); windows and widgets that are shown by code (a type named *Window,
    //   or one in Hidden); a window that shows a panel of its own (a GameObject or Transform field _window or _container) stays active, its
    //   panel starts hidden and holds the window's other parts. A window with a static Instance starts active: it registers itself
    //   and hides itself in Awake, or is hidden once awake (the node shop's ShopWindow).
    //   The logo window sits under the Logo root, and the WindowController with the mission's windows it holds (win and lose,
    //   demo end, vault, village) under the Main root, so they hide when the game leaves the mission (Parents).
    // - Waking order: the root component first (it loads the data and switches its state roots), then the scene-wide
    //   singletons, then the other roots. Start runs in the order the components were made, so the scene-wide ones
    //   (made first) start before SceneStateController: the fade screen has its duration before the first fade.
    // - A prefab or data asset that the code loads (Resources.Load of a component or ScriptableObject type) is filled the same way, as its asset would be;
    //   a loaded GameObject prefab (a model) holds one child, which the code opens with GetChild(0), or, when the code takes
    //   a component from it (Holding: the tower range's highlight), that component.
    // - The scene gets a main camera and an EventSystem if the filled objects bring none.
    public static class SceneBuilder
    {
        public const string MainScene = "SceneMain.SceneStateController";

        private static readonly Assembly StandIns = typeof(Object).Assembly;

        /// <summary>
        /// Keys are field names of SceneStateController. The first type goes on that field's own
        /// object.
        /// </summary>
        private static readonly Dictionary<string, string[]> Placed = new Dictionary<string, string[]>
        {
            ["Menu"] = new[] { "SceneLobby.MenuController" },
            ["Select"] = new[] { "SelectMenu.LevelSelector", "CampaignSpeechWindow" },
            ["PlayerBar"] = new[] { "SelectMenu.MapViewer" },
            ["Main"] = new[] { "SceneMain.MainController", "SceneMain.MonoController", "CursorController", "SceneMain.InGameLogController",
                "SceneMain.Windows.MissionSpeechWindow", "SceneMain.TileHintController", "SceneMain.ScreenIndicatorsController", "SceneMain.FogController",
                "SceneMain.DecorationController", "SceneMain.WeatherController", "SceneMain.BossHealthBarController", "SceneMain.Prefabs.Ui.MiniMap.MiniMap",
                "QuestWatcherController", "TileBorderController", "NearWavePartSpawnPlaceController", "WaveViewerController", "ObjectivesController",
                "RedrawController", "ReshuffleDeckController", "FlowFieldDebugComponent", "Utils.Camera.CameraSwitcher", "HideCanvasComponent" },
            ["Loading"] = new[] { "TipsPrefab" },
            ["Encyclopedia"] = new[] { "SceneEncyclopedia.EncyclopediaController" },
        };

        private static readonly string[] SceneWide =
        {
            "InputController", "BlockMouseClickPrefab", "TooltipsWindowController", "ShowCardsWindow", "OverlayButtonWindow",
            "ErrorMessageWindow", "UpgradeCardPreviewPrefab", "TooltipCardPrefab", "PatchNotesWindow", "CreditsWindow", "ShowPlayerData",
            "SceneMain.Windows.NotifyWindow", "SceneMain.Windows.CrownShopWindow", "AudioSettingsController", "FadeScreen", "Utils.ShowFps",
            "Utils.QualityTest",
        };

        /// <summary>
        /// Keys here and in Counts, Boxed, Off, Inactive, Owned and Values are the declaring type's
        /// short name plus the field name.
        /// </summary>
        private static readonly Dictionary<string, string> Attached = new Dictionary<string, string>
        {
            ["LevelSelector._returnButton"] = "HideIfBackgroundComponent",
            ["PlayerBarController._changeGameSpeedButton"] = "SelectMenu.TimeButton",
            ["PlayerBarController._pauseButton"] = "SelectMenu.PauseButton",
        };

        /// <summary>
        /// Keys are names of loaded GameObjects.
        /// </summary>
        private static readonly Dictionary<string, string> Holding = new Dictionary<string, string>
        {
            ["TowerRange"] = "Utils.UtilComponents.BuildingHighlightComponent",
        };

        private static readonly Dictionary<string, string> Beside = new Dictionary<string, string>
        {
            ["BaseHighlightComponent`1"] = "SpriteRenderer",
        };

        private static readonly Dictionary<string, string> InChildren = new Dictionary<string, string>
        {
            ["BaseBuildingPrefab"] = "Utils.UtilComponents.BuildingHighlightComponent",
            ["TowerPrefab"] = "Utils.UtilComponents.BuildingHighlightComponent",
            ["CampPrefabBase"] = "Utils.UtilComponents.BuildingHighlightComponent",
            ["CampDraftPrefab"] = "Utils.UtilComponents.BuildingHighlightComponent",
            ["RoadPartPrefab"] = "Utils.UtilComponents.BuildingHighlightComponent",
            ["TileSoilPrefab"] = "Utils.UtilComponents.BuildingHighlightComponent",
        };

        /// <summary>
        /// Fields that are not listed get one element.
        /// </summary>
        private static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
        {
            ["LevelSelector._stages"] = 7,
            ["ActStage.Nodes"] = 2,
            ["TileHintController._innerBorders"] = 4,
            ["TileHintController._castleBorders"] = 4,
            ["TileHintController._nomadLandBorders"] = 4,
            ["TileHintController._roadBorders"] = 4,
            ["TileHintController._fieldBorders"] = 4,
        };

        private static readonly string[] Boxed =
        {
            "CardSelectWindow._skipButton", "VaultInfoWindow._stepOneDescription", "VaultInfoWindow._stepTwoDescription",
            "VaultInfoWindow._stepThreeDescription", "GoldGeneratorPrefab._coinsProgressBar",
        };

        private static readonly string[] Switched = { "PlayerBar", "CanvasCamera" };

        private static readonly string[] Off = { "RedrawController._outlineImage" };

        private static readonly string[] Inactive = { "InfoPanel._inConstruction", "ElementPageCellPrefab._highlightImage" };

        /// <summary>
        /// A key is either a component type or "Type.field". The value is a parameterless method
        /// given as "Type.Method".
        /// </summary>
        private static readonly Dictionary<string, string> Wired = new Dictionary<string, string>
        {
            ["PlayerBarController._showCampaignMapButton"] = "SelectMenu.MapViewer.ChangeState",
            ["SceneMain.Prefabs.Ui.RedrawController"] = "SceneMain.Prefabs.Ui.RedrawController.OnClick_ResetHand",
        };

        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>
        {
            ["ElementsPagesPrefab._startingCellPosition"] = new Vector2(720f, 780f),
            ["ElementsPagesPrefab._offset"] = new Vector2(60f, -60f),
        };

        private static readonly string[] Hidden = { "SceneTutorial.TutorialController", "SceneMain.DemoFinController", "SceneMain.OverallElementsBarController",
            "SceneEncyclopedia.LeaderboardsPrefab", "SceneEncyclopedia.CardsPagesPrefab", "SceneEncyclopedia.CardDetailsPagesPrefab",
            "SceneEncyclopedia.StoryPagesPrefab", "SceneEncyclopedia.StoryPartDetailsPagesPrefab", "SceneEncyclopedia.ElementsPagesPrefab",
            "SceneEncyclopedia.CampaignResultPagesPrefab", "SceneMain.Prefabs.Ui.BossHealthBarPrefab" };

        /// <summary>
        /// Bare entries match the field on any holder. Dotted entries match only that declaring
        /// type.
        /// </summary>
        private static readonly string[] InScene =
        {
            "_storyPartDetailsPagesPrefab", "_cardDetailsPagesPrefab", "_storyPagesPrefab", "_cardsPagesPrefab", "_elementsPagesPrefab",
            "_campaignResultPagesPrefab", "_leaderboardsPrefab", "_corruptionProgressBarPrefab", "_bossHealthBarPrefab",
            "StoryPagesPrefab._leftStoryPagePrefab", "StoryPagesPrefab._rightStoryPagePrefab", "CardDetailsPagesPrefab._researchCardPrefab",
            "CampPrefabBase._campPrefabInfoButton",
        };

        private static readonly string[] Templates =
        {
            "worldTextWithIcon", "screenTextWithIcon", "_runeIndicator", "_questStateWatcher", "_questProgressBarWatcher",
            "WaveSpawnedIndicator", "WavePreparingScreenIndicator", "WaveIndicatorItem", "GridPoint",
        };

        private static readonly Type[] Own = { typeof(RectTransform), typeof(Rigidbody), typeof(CanvasGroup) };

        private static readonly string[] Owned = { "MainController.CanvasRaycaster", "TooltipsWindow._background" };

        private static readonly string[] PanelFields = { "_window", "_container" };

        private static readonly Dictionary<string, string> Parents = new Dictionary<string, string> { ["LogoWindow"] = "Logo", ["WindowController"] = "Main" };

        /// <summary>
        /// Maps each type to its one scene component. AddComponent replaces an entry when a later
        /// one of the same type is made.
        /// </summary>
        private static Dictionary<Type, Component> _singletons = new Dictionary<Type, Component>();
        /// <summary>
        /// Roots of asset trees. Objects made under them are assets too.
        /// </summary>
        private static readonly HashSet<GameObject> _assets = new HashSet<GameObject>();

        /// <summary>
        /// Full names are tried before short names. Game types come before engine types, so a game
        /// type shadows an engine type with the same short name. Generic type definitions are never
        /// returned.
        /// </summary>
        public static Type FindType(string name)
        {
            var assemblies = new[] { Assembly.Load("Bravator"), StandIns };
            var types = assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition).ToList();
            return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
        }

        public static List<GameObject> Build(IEnumerable<string> rootTypes)
        {
            // Each build starts from empty state, so nothing from an earlier build is reused.
            _singletons = new Dictionary<Type, Component>();
            _assets.Clear();
            var roots = new List<GameObject>();
            var first = new List<GameObject>();
            var sceneWide = new List<GameObject>();
            var switched = new HashSet<GameObject>();
            foreach (var name in rootTypes)
            {
                var type = FindType(name);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    Debug.LogError("Scene: no component type " + name);
                    continue;
                }
                // The scene-wide singletons are made before the root component's object. They are
                // therefore in _singletons when its fields fill, so every field of their type
                // points at them, and they come first in the order in which components start.
                if (type.FullName == MainScene)
                {
                    var wideTypes = SceneWide.Select(FindType).Concat(Assembly.Load("Bravator").GetTypes()
                        .Where(t => t.Name.EndsWith("Window") && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && Singleton(t)));
                    foreach (var wide in wideTypes.Where(t => t != null).Distinct())
                    {
                        if (!_singletons.ContainsKey(wide))
                        {
                            var holder = NewObject(wide.Name, null, false, roots);
                            sceneWide.Add(holder);
                            var one = AddComponent(holder, wide);
                            _singletons[wide] = one;
                            Fill(one, holder, new HashSet<Type> { wide }, roots, false);
                        }
                    }
                }
                var go = NewObject(type.Name, null, false, roots);
                first.Add(go);
                var component = go.AddComponent(type);
                // atRoot makes the root component's fields into new root objects.
                Fill(component, go, new HashSet<Type> { type }, roots, true);
                if (type.FullName != MainScene)
                {
                    continue;
                }
                // The first pass registers each public field's game component as a singleton
                // before any Placed type is filled, so later fields of those types reuse it (one
                // PlayerBar, one WindowController).
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (field.GetValue(component) is Component named && named.GetType().Assembly != StandIns && !_singletons.ContainsKey(named.GetType()))
                    {
                        _singletons[named.GetType()] = named;
                    }
                }
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    var value = field.GetValue(component);
                    var holder = value is GameObject g ? g : (value as Component)?.gameObject;
                    if (holder == null)
                    {
                        continue;
                    }
                    // GameObject fields are state roots that the controller switches itself.
                    // Switched adds component fields whose object is switched too. These objects
                    // are left inactive at the end.
                    if (value is GameObject || Switched.Contains(field.Name))
                    {
                        switched.Add(holder);
                    }
                    if (Placed.TryGetValue(field.Name, out var placed))
                    {
                        foreach (var (typeName, index) in placed.Select((t, i) => (t, i)))
                        {
                            var placedType = FindType(typeName);
                            if (placedType == null)
                            {
                                continue;
                            }
                            if (_singletons.ContainsKey(placedType))
                            {
                                continue;
                            }
                            // The first placed type goes on the field's own object. Each further
                            // type gets a child named after it and starts hidden if its type says
                            // so. A type already in the scene as a singleton is skipped.
                            var target = index == 0 ? holder : NewObject(placedType.Name, holder, false, roots);
                            Fill(AddComponent(target, placedType), target, new HashSet<Type> { placedType }, roots, false);
                            if (target != holder && StartsHidden(placedType))
                            {
                                target.SetActive(false);
                            }
                        }
                    }
                    // Parents holds field names of the root component. The moved object leaves the
                    // root list and is turned on, so from now on it shows and hides with its new
                    // parent.
                    if (Parents.TryGetValue(field.Name, out var parentField) && type.GetField(parentField)?.GetValue(component) is GameObject parent)
                    {
                        holder.transform.SetParent(parent.transform, false);
                        roots.Remove(holder);
                        holder.SetActive(true);
                    }
                }
            }
            foreach (var wired in Wired)
            {
                Wire(wired.Key, wired.Value);
            }
            // Inactive cameras and event systems count, so none is added beside them.
            if (Object.FindObjectsOfType<Camera>(true).Length == 0)
            {
                var cameraObject = NewObject("Main Camera", null, false, roots);
                cameraObject.tag = "MainCamera";
                cameraObject.transform.position = new Vector3(0f, 0f, -10f);
                cameraObject.AddComponent<Camera>();
            }
            if (Object.FindObjectsOfType<EventSystem>(true).Length == 0)
            {
                var eventObject = NewObject("EventSystem", null, false, roots);
                eventObject.AddComponent<EventSystem>();
                eventObject.AddComponent(FindType("CustomInputModule") ?? typeof(StandaloneInputModule));
            }
            // Activating a root wakes it, so the order matters: root components first, then the
            // scene-wide singletons, then the other roots. State roots and roots with a component
            // that starts hidden are skipped and stay inactive. ToList fixes the set before any
            // object wakes.
            foreach (var root in first.Concat(sceneWide).Concat(roots.Except(first).Except(sceneWide).Except(switched)).Where(r => !r.GetComponents<Component>().Any(c => StartsHidden(c.GetType()))).ToList())
            {
                root.SetActive(true);
                // A scene-wide window with a static Instance is woken and then turned off.
                // StartsHidden with awake set lifts the singleton exemption, so the window can
                // register itself first.
                if (sceneWide.Contains(root) && root.GetComponents<Component>().Any(c => StartsHidden(c.GetType(), true)))
                {
                    root.SetActive(false);
                }
            }
            return roots;
        }

        private static void Wire(string clicked, string called)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // If the key names a type, every component of that type gets a new Button on its own
            // object. Otherwise the key is read as "Type.field".
            var field = FindType(clicked) == null ? clicked.Substring(clicked.LastIndexOf('.') + 1) : null;
            var holderType = FindType(field == null ? clicked : clicked.Substring(0, clicked.LastIndexOf('.')));
            var targetType = FindType(called.Substring(0, called.LastIndexOf('.')));
            var method = targetType.GetMethod(called.Substring(called.LastIndexOf('.') + 1), Type.EmptyTypes);
            // ToList fixes the set before buttons are added.
            foreach (var holder in EngineLoop.AllObjects().SelectMany(g => g.GetComponents<Component>()).Where(holderType.IsInstanceOfType).ToList())
            {
                var button = field == null ? holder.gameObject.AddComponent<UnityEngine.UI.Button>() : holderType.GetField(field, flags).GetValue(holder) as UnityEngine.UI.Button;
                // A holder's field button calls the target type's object found at click time. A
                // component turned into its own button calls the method on itself. A field that
                // does not hold a Button gets no listener.
                button?.onClick.AddListener(() => method.Invoke(field == null ? holder : Object.FindObjectOfType(targetType), null));
            }
        }

        public static void FillAsset(Object asset)
        {
            if (asset is Component component && component.GetType().Assembly != StandIns)
            {
                _assets.Add(component.gameObject);
                // A fresh root list keeps anything this asset makes out of the scene's roots.
                // Recording the object as an asset makes its new children assets too.
                Fill(component, component.gameObject, new HashSet<Type> { component.GetType() }, new List<GameObject>(), false);
            }
            else if (asset is ScriptableObject data && data.GetType().Assembly != StandIns)
            {
                Fill(data, null, new HashSet<Type> { data.GetType() }, new List<GameObject>(), false);
            }
            else if (asset is GameObject held && Holding.TryGetValue(held.name, out var heldName) && held.GetComponent(CachedType(heldName)) == null)
            {
                _assets.Add(held);
                var part = held.AddComponent(CachedType(heldName));
                Fill(part, held, new HashSet<Type> { part.GetType() }, new List<GameObject>(), false);
            }
            else if (asset is GameObject model && model.transform.childCount == 0)
            {
                new GameObject(model.name + "_model").transform.SetParent(model.transform, false);
            }
        }

        private static void AddParts(Component component, GameObject holderObject, HashSet<Type> path, List<GameObject> roots)
        {
            // The walk covers every game base class. A generic base matches by its Name, as in
            // BaseHighlightComponent`1.
            for (var type = component.GetType(); type != null && type.Assembly != StandIns; type = type.BaseType)
            {
                if (Beside.TryGetValue(type.Name, out var besideName) && CachedType(besideName) is Type beside && holderObject.GetComponent(beside) == null)
                {
                    if (holderObject.AddComponent(beside) is SpriteRenderer image)
                    {
                        image.sprite = (Sprite)Resources.Placeholder(typeof(Sprite), RootOf(holderObject).name);
                    }
                }
                // The search includes inactive children, so an existing component of that type
                // anywhere below blocks a second one.
                if (InChildren.TryGetValue(type.Name, out var childName) && CachedType(childName) is Type child && holderObject.GetComponentsInChildren<Component>(true).All(c => !child.IsInstanceOfType(c)))
                {
                    Make(child, "Image", holderObject, "Image", path, roots);
                }
            }
        }

        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        /// <summary>
        /// Misses are cached as null, so a missing name is looked up only once. The cache key is
        /// the name alone, so the first lookup of a name decides the result for both case modes.
        /// </summary>
        private static Type CachedType(string name, bool ignoreCase = false)
        {
            if (!_types.TryGetValue(name, out var type))
            {
                _types[name] = type = ignoreCase ? Assembly.Load("Bravator").GetTypes().FirstOrDefault(t => t.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) : FindType(name);
            }
            return type;
        }

        private static Type Plain(Type type)
        {
            // BaseWeatherPrefab gives WeatherPrefab, but only if WeatherPrefab derives from it and
            // is not abstract; otherwise the result is null.
            return type.Name.StartsWith("Base") ? type.Assembly.GetTypes().FirstOrDefault(t => t.Name == type.Name.Substring(4) && type.IsAssignableFrom(t) && !t.IsAbstract) : null;
        }

        // The type that a prefab names for a field: BossTrixturghPrefab2D's RegularBossAnimator is its BossTrixturghAnimator.
        private static Type Named(Type holderType, Type fieldType)
        {
            // The holder's name must have text before "Prefab" for this to apply.
            var stem = holderType.Name.IndexOf("Prefab", StringComparison.Ordinal);
            // The word is the field type's name from its last capital letter: RegularBossAnimator
            // gives Animator. A name with no capital is used whole.
            var word = fieldType.Name.Substring(Math.Max(0, Array.FindLastIndex(fieldType.Name.ToCharArray(), char.IsUpper)));
            return stem > 0 && CachedType(holderType.Name.Substring(0, stem) + word) is Type named && named != fieldType && fieldType.IsAssignableFrom(named)
                ? named
                : null;
        }

        private static bool CardView(Type holderType, Type fieldType)
        {
            return fieldType.FullName == "SceneMain.Prefabs.CardPrefab" && holderType.Name.Contains("Card") && holderType.Name.EndsWith("Prefab");
        }

        private static bool MovesHolder(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return Own.Contains(type) || type.Assembly != StandIns && typeof(Component).IsAssignableFrom(type)
                && type.GetFields(flags).Any(f => f.FieldType == typeof(RectTransform) && Serialized(f) && f.Name.TrimStart('_').Equals("RectTransform", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A null holder gives null.
        /// </summary>
        private static Component Above(GameObject holder, Type type)
        {
            for (var t = holder != null ? holder.transform : null; t != null; t = t.parent)
            {
                if (t.GetComponent(type) is Component above)
                {
                    return above;
                }
            }
            return null;
        }

        private static GameObject RootOf(GameObject go)
        {
            var transform = go.transform;
            while (transform.parent != null)
            {
                transform = transform.parent;
            }
            return transform.gameObject;
        }

        private static Component AddComponent(GameObject go, Type type)
        {
            var component = go.AddComponent(type);
            if (Singleton(type))
            {
                _singletons[type] = component;
            }
            return component;
        }

        /// <summary>
        /// FlattenHierarchy also finds an Instance that a base class declares. Engine types never
        /// count.
        /// </summary>
        private static bool Singleton(Type type)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            return type.Assembly != StandIns && (type.GetProperty("Instance", flags) != null || type.GetField("Instance", flags) != null);
        }

        /// <summary>
        /// A type with a GameObject or Transform _window or _container stays active and hides its
        /// panel instead. Singletons are exempt unless awake is set.
        /// </summary>
        private static bool StartsHidden(Type type, bool awake = false)
        {
            return type.Assembly != StandIns && (awake || !Singleton(type)) && (type.Name.EndsWith("Window") || Hidden.Contains(type.FullName))
                && !PanelFields.Any(name => type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.FieldType is Type panel
                    && (panel == typeof(GameObject) || panel == typeof(Transform)));
        }

        /// <summary>
        /// A new object is one of four kinds. A requested asset is a recorded asset root with no
        /// parent. An object under an asset root is made as an asset and parented. An object under
        /// a scene holder is parented. A scene root starts inactive and goes into roots, and
        /// Build's final pass turns it on.
        /// </summary>
        private static GameObject NewObject(string name, GameObject holder, bool asset, List<GameObject> roots)
        {
            // An object inside a prefab is part of the asset: a new scene (the engine's reset) leaves it, as it leaves the prefab.
            var inAsset = holder != null && _assets.Contains(RootOf(holder));
            var go = asset || inAsset ? GameObject.CreateAsset(name) : new GameObject(name);
            if (asset)
            {
                _assets.Add(go);
            }
            else if (holder != null)
            {
                go.transform.SetParent(holder.transform, false);
            }
            else if (!asset)
            {
                go.SetActive(false);
                roots.Add(go);
            }
            return go;
        }

        /// <summary>
        /// These are the engine's serialization rules: public or [SerializeField], and not static,
        /// readonly, const or [NonSerialized].
        /// </summary>
        private static bool Serialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute))
                && (field.IsPublic || field.IsDefined(typeof(SerializeField)));
        }

        private static void Fill(object holder, GameObject holderObject, HashSet<Type> path, List<GameObject> roots, bool atRoot)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // An engine component with a null _clip field gets a blank clip named "clip".
            if (holder.GetType().Assembly == StandIns && holder.GetType().GetField("_clip", flags) is FieldInfo clip && clip.GetValue(holder) as Object == null)
            {
                clip.SetValue(holder, Resources.Placeholder(clip.FieldType, "clip"));
            }
            if (holder is Component part && holderObject != null)
            {
                AddParts(part, holderObject, path, roots);
            }
            if (holder is Component hooked && holderObject != null)
            {
                PointerHooks.Wire(hooked);
            }
            var window = holder.GetType().Name.EndsWith("Window");
            var inAssetTree = holderObject != null && _assets.Contains(RootOf(holderObject));
            // A window's own panel is made first and holds the window's other parts, which it shows and hides with it.
            var panelField = window && !atRoot && holderObject != null ? PanelFields.Select(name => holder.GetType().GetField(name, flags))
                .FirstOrDefault(f => f != null && Serialized(f) && (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform)) && f.GetValue(holder) as Object == null) : null;
            var panelObject = panelField != null ? NewObject(panelField.Name, holderObject, false, roots) : null;
            if (panelObject != null)
            {
                panelField.SetValue(holder, panelField.FieldType == typeof(GameObject) ? (object)panelObject : panelObject.transform);
                panelObject.SetActive(false);
            }
            // DeclaredOnly with the walk up the base types reads each level's private fields
            // exactly once. The walk stops at engine types, so their fields are left alone.
            for (var type = holder.GetType(); type != null && type.Assembly != StandIns && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(flags).Where(Serialized))
                {
                    var value = field.GetValue(holder);
                    // At the root, fields get new root objects. Otherwise a window's panel takes
                    // the fields ahead of the holder's own object.
                    var parent = atRoot ? null : panelObject ?? holderObject;
                    // The owner is a GameObject or Button field of the same declaring type whose
                    // name is a strict prefix of this one: ConfirmWindow owns
                    // ConfirmWindowTitleText. The field moves into the owner only if the owner
                    // already sits directly under the same parent.
                    var owner = parent == null ? null : type.GetFields(flags).FirstOrDefault(f => (f.FieldType == typeof(GameObject) || typeof(UnityEngine.UI.Button).IsAssignableFrom(f.FieldType))
                        && field.Name.Length > f.Name.Length && field.Name.StartsWith(f.Name, StringComparison.Ordinal))?.GetValue(holder);
                    if ((owner as GameObject ?? (owner as Component)?.gameObject) is GameObject whole && whole.transform.parent == parent.transform)
                    {
                        parent = whole;
                    }
                    var fieldType = field.FieldType;
                    // The given value is set regardless. The checks below still see the value read
                    // before it.
                    if (Values.TryGetValue(type.Name + "." + field.Name, out var given))
                    {
                        field.SetValue(holder, given);
                    }
                    // The longest member name found in the object's name wins, ignoring case, so a
                    // longer member beats a shorter one that it contains. With no match, the field
                    // keeps its first value.
                    if (fieldType.IsEnum && holderObject != null && System.Convert.ToInt64(value) == 0
                        && Enum.GetNames(fieldType).Where(n => holderObject.name.IndexOf(n, StringComparison.OrdinalIgnoreCase) >= 0).OrderByDescending(n => n.Length).FirstOrDefault() is string member)
                    {
                        field.SetValue(holder, Enum.Parse(fieldType, member));
                    }
                    else if (value as Object == null && holderObject != null && (MovesHolder(fieldType) && field.Name.TrimStart('_').Equals(fieldType.Name, StringComparison.OrdinalIgnoreCase)
                        && field.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) < 0 || Owned.Contains(type.Name + "." + field.Name)))
                    {
                        var own = holderObject.GetComponent(fieldType);
                        if (own == null)
                        {
                            own = holderObject.AddComponent(fieldType);
                            Fill(own, holderObject, new HashSet<Type>(path) { fieldType }, roots, false);
                        }
                        field.SetValue(holder, own);
                    }
                    else if (typeof(Object).IsAssignableFrom(fieldType))
                    {
                        if (value as Object == null)
                        {
                            if (parent != null && Boxed.Contains(type.Name + "." + field.Name))
                            {
                                parent = NewObject(field.Name + "Box", parent, false, roots);
                            }
                            var qualified = type.Name + "." + field.Name;
                            var made = Make(Named(holder.GetType(), fieldType) ?? fieldType, field.Name, parent, InScene.Contains(qualified) || CardView(type, fieldType) ? qualified : field.Name, path, roots);
                            field.SetValue(holder, made);
                            if (made is Behaviour off && Off.Contains(qualified))
                            {
                                off.enabled = false;
                            }
                            if ((made as GameObject ?? (made as Component)?.gameObject) is GameObject hidden && Inactive.Contains(qualified))
                            {
                                hidden.SetActive(false);
                            }
                            // A panel not made ahead, such as a field of a Transform subtype, is
                            // made here and hidden the same way.
                            if (window && PanelFields.Contains(field.Name) && (made as GameObject ?? (made as Transform)?.gameObject) is GameObject panel && !atRoot)
                            {
                                panel.SetActive(false);
                            }
                            var madeObject = made as GameObject ?? (made as Component)?.gameObject;
                            // The button type comes from the field's name:
                            // _wishlistButtonContainer loses its underscore and "Container" and
                            // gains "Prefab", giving wishlistButtonPrefab, which is found ignoring
                            // case as WishListButtonPrefab. The dotted name keeps the button in
                            // the scene.
                            if (made is GameObject container && field.Name.EndsWith("ButtonContainer", StringComparison.OrdinalIgnoreCase)
                                && CachedType(field.Name.TrimStart('_').Substring(0, field.Name.TrimStart('_').Length - "Container".Length) + "Prefab", true) is Type button)
                            {
                                if (Make(button, button.Name, container, type.Name + "." + field.Name, path, roots) is Component pressed
                                    && button.GetMethods().FirstOrDefault(m => m.Name.EndsWith("_onClick", StringComparison.Ordinal)) is MethodInfo onClick)
                                {
                                    pressed.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => onClick.Invoke(pressed, null));
                                }
                            }
                            if (madeObject != null && Attached.TryGetValue(type.Name + "." + field.Name, out var attachedName) && FindType(attachedName) is Type attached)
                            {
                                // A component attached inside a prefab is not registered as a
                                // singleton, so the scene's fields never point into an asset.
                                var added = inAssetTree ? madeObject.AddComponent(attached) : AddComponent(madeObject, attached);
                                foreach (var own in attached.GetFields(flags | BindingFlags.FlattenHierarchy).Where(Serialized))
                                {
                                    // Its null component fields are pointed at components already
                                    // on the object before Fill runs. Fill only fills null fields,
                                    // so it leaves these alone and makes no new objects for them.
                                    if (own.GetValue(added) as Object == null && typeof(Component).IsAssignableFrom(own.FieldType) && madeObject.GetComponent(own.FieldType) is Component beside)
                                    {
                                        own.SetValue(added, beside);
                                    }
                                }
                                Fill(added, madeObject, new HashSet<Type>(path) { attached }, roots, false);
                            }
                        }
                    }
                    else if (value == null && ElementType(fieldType) is Type element)
                    {
                        // A prefab field of an abstract or base element type gets one asset of
                        // every concrete type assignable to it in that assembly, named after the
                        // type. Any other field gets Count elements named "x", "x (1)" and so on.
                        // If every element comes back null, the field stays null.
                        var kinds = (element.IsAbstract || element.Assembly.GetTypes().Any(t => t.BaseType == element)) && field.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0
                            ? element.Assembly.GetTypes().Where(t => element.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                                .Select(t => Make(t, t.Name, parent, field.Name, path, roots))
                            : Enumerable.Range(0, Count(type, field))
                                .Select(i => Make(element, i == 0 ? field.Name : field.Name + " (" + i + ")", parent, field.Name, path, roots));
                        var items = kinds.Where(x => x != null).Cast<object>().ToList();
                        if (items.Count > 0)
                        {
                            field.SetValue(holder, NewList(fieldType, element, items));
                        }
                    }
                    else if (value is IList empty && empty.Count == 0 && !fieldType.IsArray && ElementType(fieldType) is Type listed
                        && fieldType.GetProperty("Capacity")?.GetValue(value) is int capacity)
                    {
                        if (capacity == 0 && listed.IsAbstract && Plain(listed) is Type plain
                            && plain.GetFields().FirstOrDefault(f => f.FieldType.IsEnum && f.Name == f.FieldType.Name) is FieldInfo kind)
                        {
                            // Each element is named after its enum member, skipping the first one.
                            // The enum rule then sets the element's own field from that name: an
                            // object named Rain gets WeatherType.Rain.
                            foreach (var named in Enum.GetNames(kind.FieldType).Skip(1))
                            {
                                if (Make(plain, named, parent, field.Name, path, roots) is Object item)
                                {
                                    empty.Add(item);
                                }
                            }
                        }
                        for (var i = 0; i < capacity; i++)
                        {
                            var name = i == 0 ? field.Name : field.Name + " (" + i + ")";
                            if (Make(listed, name, parent, field.Name, path, roots) is Object item)
                            {
                                empty.Add(item);
                            }
                        }
                    }
                    else if (value == null && ItemType(fieldType) is Type itemType && GameSerializable(itemType, path) && (itemType.IsValueType || itemType.GetConstructor(Type.EmptyTypes) != null))
                    {
                        var items = new List<object>();
                        for (var i = 0; i < Count(type, field); i++)
                        {
                            var item = Activator.CreateInstance(itemType);
                            // Each element is filled against the holder's object with the same
                            // atRoot, so its Unity fields sit where the holder's own fields would.
                            Fill(item, holderObject, new HashSet<Type>(path) { itemType }, roots, atRoot);
                            items.Add(item);
                        }
                        field.SetValue(holder, NewList(fieldType, itemType, items));
                    }
                    else if (value == null && fieldType == typeof(Gradient))
                    {
                        field.SetValue(holder, new Gradient());
                    }
                    else if (GameSerializable(fieldType, path))
                    {
                        if (value == null && fieldType.GetConstructor(Type.EmptyTypes) != null)
                        {
                            value = Activator.CreateInstance(fieldType);
                        }
                        if (value != null)
                        {
                            // A struct is read as a boxed copy. Fill changes that box, and
                            // SetValue writes it back. An existing value, such as one from a field
                            // initializer, is filled in place rather than replaced.
                            Fill(value, holderObject, new HashSet<Type>(path) { fieldType }, roots, atRoot);
                            field.SetValue(holder, value);
                        }
                    }
                }
            }
            // Bookmarks are grouped after the fields are filled, so their toggles exist by then.
            if (holder is Component bookmarksHolder && holderObject != null)
            {
                GroupBookmarks(bookmarksHolder, holderObject);
            }
        }

        private static void GroupBookmarks(Component holder, GameObject holderObject)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var toggles = holder.GetType().GetFields(flags).Where(Serialized)
                .Select(f => f.GetValue(holder) is Component c && c.GetType().GetField("Toggle")?.GetValue(c) is UnityEngine.UI.Toggle t ? t : null)
                .Where(t => t != null).ToList();
            // A single bookmark gets no group.
            if (toggles.Count > 1)
            {
                var group = holderObject.AddComponent<UnityEngine.UI.ToggleGroup>();
                toggles.ForEach(t => t.group = group);
            }
        }

        /// <summary>
        /// The [Serializable] attribute must be on the type itself. Engine and core library types
        /// are left out, and a type already on the path is skipped, so a type holding itself stops.
        /// </summary>
        private static bool GameSerializable(Type type, HashSet<Type> path)
        {
            return (type.IsClass || type.IsValueType && !type.IsPrimitive && !type.IsEnum) && type.IsDefined(typeof(SerializableAttribute), false)
                && type.Assembly != StandIns && type.Assembly != typeof(object).Assembly && !path.Contains(type);
        }

        private static int Count(Type holderType, FieldInfo field)
        {
            return Counts.TryGetValue(holderType.Name + "." + field.Name, out var count) ? count : 1;
        }

        /// <summary>
        /// An array is sized exactly to the items. A list is made with the field type's
        /// parameterless constructor.
        /// </summary>
        private static IList NewList(Type listType, Type itemType, IList<object> items)
        {
            var list = listType.IsArray ? (IList)Array.CreateInstance(itemType, items.Count) : (IList)Activator.CreateInstance(listType);
            for (var i = 0; i < items.Count; i++)
            {
                if (listType.IsArray)
                {
                    list[i] = items[i];
                }
                else
                {
                    list.Add(items[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// Only T[] and List&lt;T&gt; are recognized. Other collections are left null.
        /// </summary>
        private static Type ItemType(Type type)
        {
            return type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static Type ElementType(Type type)
        {
            var element = ItemType(type);
            return element != null && typeof(Object).IsAssignableFrom(element) ? element : null;
        }

        private static Object Make(Type type, string name, GameObject holder, string fieldName, HashSet<Type> path, List<GameObject> roots)
        {
            // A field gets an asset when its name says "prefab" and it is neither in InScene nor
            // passed as a dotted "Type.field" name, when it is listed in Templates, or when a data
            // asset made it with no holder object. InScene and card-view fields arrive dotted, so
            // they never count as prefabs.
            var asset = fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 && !InScene.Contains(fieldName) && !fieldName.Contains('.') || Templates.Contains(fieldName) || holder == null && path.Any(t => typeof(ScriptableObject).IsAssignableFrom(t));
            var inAsset = asset || holder != null && _assets.Contains(RootOf(holder));
            // The scene singleton is returned before the path check, so a singleton type already
            // on the path still resolves to the scene's one. Inside an asset a new one is made
            // instead, so a prefab never points into the scene.
            if (!inAsset && _singletons.TryGetValue(type, out var single))
            {
                return single;
            }
            // This ends the descent. A type already on the path, or an abstract game type that a
            // type on the path derives from, resolves to the nearest holder of that type above. A
            // type that is not a component resolves to null.
            if (path.Contains(type) || type.IsAbstract && type.Assembly != StandIns && path.Any(type.IsAssignableFrom))
            {
                return typeof(Component).IsAssignableFrom(type) ? Above(holder, type) : null;
            }
            if (type.IsAbstract || type.IsInterface || type == typeof(Object) || type == typeof(Component))
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return NewObject(name, holder, asset, roots);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                var go = NewObject(name, holder, asset, roots);
                return type == typeof(RectTransform) ? go.AddComponent<RectTransform>() : go.transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = NewObject(name, holder, asset, roots);
                if (typeof(IEventSystemHandler).IsAssignableFrom(type))
                {
                    // The RectTransform is added before the component.
                    go.AddComponent<RectTransform>();
                }
                if (typeof(UnityEngine.UI.Selectable).IsAssignableFrom(type))
                {
                    // A Selectable's object gets an Image as well.
                    go.AddComponent<UnityEngine.UI.Image>();
                }
                var component = inAsset ? go.AddComponent(type) : AddComponent(go, type);
                if (component is UnityEngine.UI.Text || component is TMPro.TMP_Text)
                {
                    ((RectTransform)go.transform).sizeDelta = Vector2.one;
                }
                Fill(component, go, new HashSet<Type>(path) { type }, roots, false);
                // Only objects under a holder are hidden here. A root is left for Build's final
                // pass, which skips it for the same reason.
                if (!inAsset && holder != null && StartsHidden(type))
                {
                    go.SetActive(false);
                }
                return component;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                so.name = name;
                // A data asset's object fields get no holder and have a ScriptableObject on the
                // path, so Make turns them into assets.
                Fill(so, null, new HashSet<Type>(path) { type }, roots, false);
                return so;
            }
            return Resources.Placeholder(type, name);
        }
    }
}
