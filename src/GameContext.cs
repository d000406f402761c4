/*
 * Builds the game's Strange IoC context. mapBindings loads the configuration and the localization
 * table, then binds the loaded objects as values and the other models and services as singletons.
 * It also maps every view type to its mediator and every command event to its command. Launch runs
 * after that wiring, dispatches the purchase unlock and loads the first intro scene additively.
 */
using System.Collections.Generic;
using LitJson;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads configuration, user state and language, binds every model and service once, maps each view
/// to its mediator, binds the commands and opens the logo intro.
/// </summary>
public class GameContext : MVCSContext {

    public GameContext(MonoBehaviour view) : base(view) {
    }

    protected override void mapBindings() {
        ConfigService configService = new ConfigService();
        Configuration configuration = configService.Load();

        // The language code returned by SetCurrent, not the system code, names the table that gets
        // loaded.
        string language = Language.SetCurrent(LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
        // Languages without a table of their own read the English one.
        TextAsset table = Resources.Load<TextAsset>("Localization/" + language) ?? Resources.Load<TextAsset>("Localization/" + Language.DEFAULT_LANGUAGE);
        // The table is read as a flat JSON object of string keys to string values.
        Language.Instance().InjectLanguage(language, JsonMapper.ToObject<Dictionary<string, string>>(table.text));
        Localization localization = new Localization();
        localization.SetLanguage(language);

        // ToValue binds instances that already exist. ToSingleton types are created by the
        // injector on first injection and then shared.
        injectionBinder.Bind<ConfigService>().ToValue(configService);
        injectionBinder.Bind<Configuration>().ToValue(configuration);
        injectionBinder.Bind<UserState>().ToValue(UserState.Load());
        injectionBinder.Bind<Localization>().ToValue(localization);
        injectionBinder.Bind<AudioService>().ToValue(Singleton.Get<AudioService>());
        injectionBinder.Bind<UIState>().ToSingleton();
        injectionBinder.Bind<House>().ToSingleton();
        injectionBinder.Bind<Mission>().ToSingleton();
        injectionBinder.Bind<HiddenObjects>().ToSingleton();
        injectionBinder.Bind<Purchase>().ToSingleton();
        injectionBinder.Bind<PurchaseService>().ToSingleton();

        // A view's mediator is created when that view registers with the context. For example, the
        // house scene's HouseView gets a HouseMediator.
        mediationBinder.Bind<FoxIntroView>().To<FoxIntroMediator>();
        mediationBinder.Bind<GameIntroView>().To<GameIntroMediator>();
        mediationBinder.Bind<HomeView>().To<HomeMediator>();
        mediationBinder.Bind<UIScreensView>().To<UIScreensMediator>();
        mediationBinder.Bind<CollectionsPopupView>().To<CollectionsPopupMediator>();
        mediationBinder.Bind<IAPPopupView>().To<IAPPopupMediator>();
        mediationBinder.Bind<FakeBuyButtonView>().To<FakeBuyButtonMediator>();
        mediationBinder.Bind<HouseView>().To<HouseMediator>();
        mediationBinder.Bind<CameraControllerHouseView>().To<CameraControllerHouseMediator>();
        mediationBinder.Bind<CharacterSetupView>().To<CharacterSetupMediator>();
        mediationBinder.Bind<HouseCatsView>().To<HouseCatsMediator>();
        mediationBinder.Bind<AlertView>().To<AlertMediator>();
        mediationBinder.Bind<HiddenObjectView>().To<HiddenObjectMediator>();
        mediationBinder.Bind<MissionView>().To<MissionMediator>();
        mediationBinder.Bind<TutorialHideHouseButtonView>().To<TutorialHideHouseButtonMediator>();
        mediationBinder.Bind<CreditsView>().To<CreditsMediator>();
        mediationBinder.Bind<DebugView>().To<DebugMediator>();

        // Dispatching one of these events runs a fresh instance of its command.
        commandBinder.Bind(EventId.SAVE_USER_STATE).To<SaveUserStateCommand>();
        commandBinder.Bind(EventId.INIT_PURCHASES).To<InitPurchasesCommand>();
        commandBinder.Bind(EventId.PURCHASE_ADD_PACKAGE).To<PurchaseAddPackageCommand>();
        commandBinder.Bind(EventId.PURCHASE_UNLOCK_PURCHASES).To<PurchaseUnlockPurchasesCommand>();
        commandBinder.Bind(EventId.UI_TRANSITION_SHOW).To<UITransitionShowCommand>();
    }

    public override void Launch() {
        // The unlock command runs before the first scene load starts. LoadSceneMode.Additive keeps
        // the context's own scene loaded beneath it.
        dispatcher.Dispatch(EventId.PURCHASE_UNLOCK_PURCHASES);
        SceneManager.LoadSceneAsync("02_FoxIntro", LoadSceneMode.Additive);
    }
}
