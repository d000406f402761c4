// Scene content of 01_Init, 02_FoxIntro, 03_GameIntro, 04_Home and the debug screen, built as their
// scene files would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

    /// <summary>
    /// Unlike every other builder this one calls no Framework() and places nothing but the object
    /// that carries GameContextView.
    /// </summary>
    private static void BuildInit() {
        Obj("Context").With<GameContextView>();
    }

    private static void BuildFoxIntro() {
        Framework();
        // The root's view component has its dummyText field filled inside the With callback, and
        // the root is activated only afterwards, so whatever runs on activation already finds that
        // field set.
        GameObject root = Inactive("FoxIntro");
        root.With<FoxIntroView>(view => view.dummyText = Obj("DummyText", root));
        root.SetActive(true);
    }

    private static void BuildGameIntro() {
        Framework();
        GameObject root = Obj("GameIntro");
        // The view is created before the Skip button because the button's handler is the view's
        // own OnSkipClick.
        GameIntroView view = root.With<GameIntroView>();
        NewButton("Skip", root, view.OnSkipClick);
    }

    private static void BuildHome() {
        Framework();
        MainCamera(null, 5f);
        GameObject root = Inactive("Home");
        HomeView view = root.With<HomeView>();
        // The view receives one character child for each uniform; see Uniforms.
        view.characters = Uniforms(root);
        NewButton("Start", root, view.OnStart);
        NewButton("Settings", root, view.OnSettings);
        // Only the Rewards and Shop buttons go into tutorialLockedItems, stored as their
        // GameObjects. Start, Settings and ParentArea are left out of that list.
        view.tutorialLockedItems = new[] {
            NewButton("Rewards", root, view.OnRewards).gameObject,
            NewButton("Shop", root, view.OnOpenIAP).gameObject,
        };
        NewButton("ParentArea", root, view.OnParentArea);
        // Activated only once every field of HomeView is set.
        root.SetActive(true);

        // This second root holds the UIScreensView. It has a single entry, which maps
        // UIScreenId.ParentArea to an inactive child named ParentArea. The list is filled before
        // the root is activated.
        GameObject screens = Inactive("Screens");
        screens.With<UIScreensView>(screensView => screensView.screens = new List<UIScreensView.Screen> {
            new UIScreensView.Screen { id = UIScreenId.ParentArea, screen = Inactive("ParentArea", screens) }
        });
        screens.SetActive(true);

        // Both popups are built into the home scene. The house scene builds Album() as well.
        Album();
        Shop();
    }

    /// <summary>
    /// The home characters, once per uniform.
    /// </summary>
    private static UniformAwareView Uniforms(GameObject parent) {
        // The builder makes one child per uniform from Uniform1 to Uniform3, and None gets no
        // child. Each name is "Staff" joined with the enum name, so Uniform2 gives
        // "StaffUniform2". The items array is handed to the view in one piece, after the loop.
        GameObject characters = Obj("Characters", parent);
        List<UniformAwareView.Item> items = new List<UniformAwareView.Item>();
        foreach (CharacterUniformId id in new[] { CharacterUniformId.Uniform1, CharacterUniformId.Uniform2, CharacterUniformId.Uniform3 }) {
            items.Add(new UniformAwareView.Item { uniformId = id, content = Obj("Staff" + id, characters) });
        }
        return characters.With<UniformAwareView>(view => view.items = items.ToArray());
    }

    /// <summary>
    /// The album popup (CollectionsPopupView), closed until it is opened.
    /// </summary>
    public static CollectionsPopupView Album() {
        GameObject root = Inactive("Album");
        CollectionsPopupView view = root.With<CollectionsPopupView>();
        // The hierarchy is root → Content → Main, and every other element hangs under Main.
        GameObject content = Obj("Content", root);
        view.content = content;
        view.main = Obj("Main", content);
        view.row1 = Obj("Row1", view.main);
        view.row2 = Obj("Row2", view.main);
        // The badges are Toggles. The three animations carry an Image, but the view stores only
        // their GameObjects.
        view.bronzeBadge = Obj("BronzeBadge", view.main).With<Toggle>();
        view.silverBadge = Obj("SilverBadge", view.main).With<Toggle>();
        view.goldBadge = Obj("GoldBadge", view.main).With<Toggle>();
        view.bronzeAnimation = Obj("BronzeAnimation", view.main).With<Image>().gameObject;
        view.silverAnimation = Obj("SilverAnimation", view.main).With<Image>().gameObject;
        view.goldAnimation = Obj("GoldAnimation", view.main).With<Image>().gameObject;
        view.silverFrame = Obj("SilverFrame", view.main);
        view.goldFrame = Obj("GoldFrame", view.main);
        view.levelUpCharacterShine = Obj("LevelUpShine", view.main);
        view.staffGuy = Obj("StaffGuy", view.main).With<Spine.Unity.SkeletonGraphic>(graphic => graphic.skeletonDataAsset = Skeleton("staff"));
        // The list of special characters starts out empty.
        view.specialCharacters = new List<SpecialCharacterContainer>();
        NewButton("ArrowLeft", view.main, view.OnArrowLeft);
        NewButton("ArrowRight", view.main, view.OnArrowRight);
        NewButton("Close", view.main, view.OnClose);
        // The popup root is activated before it is returned.
        root.SetActive(true);
        return view;
    }

    /// <summary>
    /// The album's item prefab "Prefabs/CollectionItem": background, icon and a hidden highlight.
    /// </summary>
    private static GameObject CollectionItemPrefab() {
        // The root is made with Obj rather than Inactive. Only its Highlight child starts out
        // inactive.
        GameObject root = Obj("CollectionItem");
        root.With<CollectionItem>(item => {
            item.background = Obj("Background", root).With<Image>().gameObject;
            item.icon = Obj("Icon", root).With<Image>();
            item.highlight = Inactive("Highlight", root);
        });
        return root;
    }

    private static void BuildDebug() {
        Framework();
        GameObject root = Obj("Debug");
        DebugView view = root.With<DebugView>();
        NewButton("ClearPrefs", root, view.ClearPlayerPrefs);
        // Regular and Special are siblings of Dated under the Debug root, not its children. Both
        // are assigned to ActivateWithDate before Dated is activated.
        GameObject dated = Inactive("Dated", root);
        dated.With<ActivateWithDate>(activate => {
            activate.hideTheseObjects = new[] { Obj("Regular", root) };
            activate.showTheseObjectsInstead = new[] { Obj("Special", root) };
        });
        dated.SetActive(true);
    }

    /// <summary>
    /// The shop popup (IAPPopupView) with one package view per configured package, and the fake
    /// buy button.
    /// </summary>
    public static IAPPopupView Shop() {
        GameObject root = Inactive("ShopPopup");
        IAPPopupView view = root.With<IAPPopupView>();
        view.content = Obj("ShopContent", root);
        view.failureMessage = Obj("Failure", view.content);
        view.restoreButton = Obj("Restore", view.content).With<Button>();
        List<IAPPackageView> packages = new List<IAPPackageView>();
        // Each package id builds one set of names. For "city_pack" that gives Package_city_pack,
        // Buy_city_pack, Price_city_pack and Owned_city_pack. The Buy button calls that package
        // view's OnTouch.
        foreach (string id in new[] { "city_pack", "full_pack" }) {
            GameObject package = Obj("Package_" + id, view.content);
            IAPPackageView packageView = package.With<IAPPackageView>();
            packageView.id = id;
            packageView.button = NewButton("Buy_" + id, package, packageView.OnTouch);
            packageView.priceText = Obj("Price_" + id, package).With<Text>();
            packageView.checkmark = Obj("Owned_" + id, package);
            packages.Add(packageView);
        }
        // The array follows the order of the ids: city_pack first, then full_pack.
        view.packages = packages.ToArray();
        NewButton("CloseShop", view.content, view.Close);
        root.SetActive(true);

        // The fake buy button stands on a root of its own, outside the popup. Its click action is
        // empty, and FakeBuyButtonView receives the Button itself.
        GameObject fake = Inactive("FakeBuy");
        fake.With<FakeBuyButtonView>(button => button.button = NewButton("FakeBuyButton", fake, () => { }));
        fake.SetActive(true);
        return view;
    }
}
