using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using LanletecLibrary;
using ZalviLio;
using static Example.Build;

namespace Example
{
    // The game's scenes as their scene files would hold them, built from the game's classes field by field,
    // and registered under the names the code loads.
    public static class Scenes
    {
        static string DataFolder { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

        public static void Register()
        {
            Host.RegisterScene("SelectLevel", SelectLevel);
            Host.RegisterScene("Loading", Loading);
            Host.RegisterScene("GameScene", () => Game(false));
            Host.RegisterScene("GameTestScene", () => Game(true));
            Host.RegisterScene("LevelEditor2", LevelEditor);
        }

        // The game's assets, read as Unity reads them into their ScriptableObjects.
        static T Asset<T>(string json) where T : ScriptableObject, new()
        {
            T asset = ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(json, asset);
            return asset;
        }

        static List<InappItemConfig> Items()
        {
            using JsonDocument items = JsonDocument.Parse(File.ReadAllText(Path.Combine(DataFolder, "InappItems.json")));
            return items.RootElement.EnumerateArray().Select(e => Asset<InappItemConfig>(e.GetRawText())).ToList();
        }

        static GameDB Database(Transform parent)
        {
            GameDB db = Add<GameDB>("GameDB", parent);
            db.blockDatabase = Asset<BlockDatabase>(File.ReadAllText(Path.Combine(DataFolder, "BlockDatabase.json")));
            db.levelManager = Asset<LevelManager>(File.ReadAllText(Path.Combine(DataFolder, "LevelManager.json")));
            return db;
        }

        static readonly Vector2 ScreenSize = new Vector2(1080, 1920);

        static Transform Canvas()
        {
            Canvas canvas = Add<Canvas>("Canvas", null);
            ((RectTransform)canvas.transform).sizeDelta = ScreenSize;
            return canvas.transform;
        }

        // A full-screen panel: an Image the size of the canvas, which takes the taps meant for what lies under it.
        static T Cover<T>(T panel) where T : Component
        {
            panel.gameObject.AddComponent<Image>();
            ((RectTransform)panel.transform).sizeDelta = ScreenSize;
            return panel;
        }

        static GameObject Close(GameObject panel, string name, bool sound = true)
        {
            Btn(name, panel.transform, () => panel.SetActive(false), true, sound);
            return panel;
        }

        // The services that live across scenes: the first copy stays, a later scene's copy is destroyed.
        static void Persistent()
        {
            SoundManager sound = Add<SoundManager>("SoundManager", null);
            sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
            sound.musicSource.clip = new AudioClip { name = "music" };
            sound.musicSource.loop = true;
            sound.soundSource = sound.gameObject.AddComponent<AudioSource>();
            sound.soundClick = new AudioClip { name = "click" };
            GoogleAds ads = Add<GoogleAds>("GoogleAds", null);
            ads.bannerId = "banner";
            ads.interstitialId = "interstitial";
            ads.videoId = "rewarded";
            Add<GetAppPromotion>("GetAppPromotion", null);
            Add<CheckAppPause>("CheckAppPause", null);
        }

        // The coins, the free-coin button with its panels, the shop, the store, the flying coins and the popup.
        static ShopController Shared(Transform canvas)
        {
            PanelCoinController coins = Add<PanelCoinController>("PanelCoin", canvas);
            coins.textCoin = Label("TextCoin", coins.transform);
            coins.imageCoin = Img("ImageCoin", coins.transform, "coin");

            PanelGetFreeCoin getCoin = Cover(Add<PanelGetFreeCoin>("PanelGetFreeCoin", canvas, false));
            getCoin.imageCoin = Img("ImageCoin", getCoin.transform, "coin");
            getCoin.textCoin = Label("TextCoin", getCoin.transform);
            Btn("ButtonGetCoin", getCoin.transform, getCoin.GetCoin);
            PanelFreeCoin freeCoin = Cover(Add<PanelFreeCoin>("PanelFreeCoin", canvas, false));
            freeCoin.buttonWatch = Btn("ButtonWatch", freeCoin.transform);
            freeCoin.panelGetFreeCoin = getCoin;
            Btn("ButtonCloseFreeCoin", freeCoin.transform, freeCoin.ClosePanel);
            ButtonFreeCoin freeButton = Btn("ButtonFreeCoin", canvas).gameObject.AddComponent<ButtonFreeCoin>();
            freeButton.buttonAd = freeButton.GetComponent<Button>();
            freeButton.anim = freeButton.gameObject.AddComponent<Animator>();
            freeButton.textTimeRemaining = Label("TextTime", freeButton.transform);
            freeButton.panelFreeCoin = freeCoin;

            ShopController shop = Cover(Add<ShopController>("PanelShop", canvas, false));
            IAPController iap = Add<IAPController>("IAPController", null);
            iap.listInappItem = Items();
            // The store's catalogue (the billing stand-in's prices).
            string[] prices = { "$0.99", "$3.99", "$1.99", "$0.99", "$0.99" };
            for (int i = 0; i < iap.listInappItem.Count; i++)
            {
                StoreStandIn.prices[Config.package_name + "." + iap.listInappItem[i].id] = prices[i];
            }
            shop.packs = iap.listInappItem.Select(item =>
            {
                ButtonPack pack = Btn("Button_" + item.id, shop.transform).gameObject.AddComponent<ButtonPack>();
                pack.item = item;
                Label("TextName", pack.transform, item.id);
                pack.textPrice = Label("TextPrice", pack.transform);
                return pack;
            }).ToArray();
            Btn("ButtonCloseShop", shop.transform, shop.ClosePanel);

            SpawnCurrrency spawn = Add<SpawnCurrrency>("SpawnCurrrency", canvas);
            spawn.coinPrefab = Host.MakePrefab(Img("Coin", null, "coin").gameObject.AddComponent<CoinSpawnController>());
            spawn.coinPrefab.timeSpawnDefault = 0.3f;
            spawn.coinPrefab.timeMoveDefault = 0.5f;
            spawn.spread = 150;

            MMNotification notification = Add<MMNotification>("MMNotification", canvas);
            notification.panel = Cover(Obj("PanelPopup", notification.transform, false).transform).gameObject;
            notification.textContent = Label("TextContent", notification.panel.transform);
            notification.buttonYes = Btn("ButtonYes", notification.panel.transform);
            notification.textYes = Label("TextYes", notification.buttonYes.transform);
            notification.buttonNo = Btn("ButtonNo", notification.panel.transform);
            notification.textNo = Label("TextNo", notification.buttonNo.transform);
            Database(null);
            return shop;
        }

        static void SelectLevel()
        {
            Persistent();
            Transform canvas = Canvas();
            PanelMenuController menu = Add<PanelMenuController>("Menu", canvas);
            menu.panelMainMenu = Obj("PanelMainMenu", canvas);
            Transform main = menu.panelMainMenu.transform;
            Btn("ButtonPlay", main, menu.ShowChapter);
            Btn("ButtonShop", main, menu.OnClickShop);
            Btn("ButtonMore", main, menu.OnClickMore);
            Btn("ButtonRate", main, menu.OnClickRate);
            ButtonSound sound = Btn("ButtonSound", main).gameObject.AddComponent<ButtonSound>();
            sound.button = sound.GetComponent<Button>();
            sound.objSoundOn = Img("SoundOn", sound.transform, "sound_on").gameObject;
            sound.objSoundOff = Img("SoundOff", sound.transform, "sound_off").gameObject;
            Btn("ButtonSpawnCoin", main, menu.OnClickSpawnCoin);

            menu.panelChapter = Obj("PanelChapter", canvas, false);
            Add<PanelChapterController>("Chapters", menu.panelChapter.transform);
            for (int c = 1; c <= 3; c++)
            {
                ButtonChapter chapter = Btn("ButtonChapter" + c, menu.panelChapter.transform).gameObject.AddComponent<ButtonChapter>();
                chapter.chapter = c;
                chapter.buttonChaper = chapter.GetComponent<Button>();
                chapter.imageChapter = chapter.GetComponent<Image>();
                chapter.spriteNormal = Sprite("chapter");
                chapter.spriteLock = Sprite("chapter_lock");
                chapter.textChapter = Label("TextChapter", chapter.transform);
                chapter.textStar = Label("TextStar", chapter.transform);
                chapter.imageProcess = Img("ImageProcess", chapter.transform);
                chapter.menuController = menu;
            }

            PanelSelectLevelController levels = Add<PanelSelectLevelController>("PanelSelectLevel", canvas, false);
            menu.panelSelectLevel = levels.gameObject;
            levels.content = Obj("Content", levels.transform).transform;
            ButtonSelectLevel level = Btn("ButtonSelectLevel", null).gameObject.AddComponent<ButtonSelectLevel>();
            level.imageButton = level.GetComponent<Image>();
            level.textLevel = Label("TextLevel", level.transform);
            level.imageStar = Img("ImageStar", level.transform);
            level.spriteLock = Sprite("level_lock");
            level.spriteUnlock = Sprite("level");
            level.spriteStars = Enumerable.Range(0, 4).Select(n => Sprite("stars_" + n)).ToArray();
            levels.buttonLevelPrefab = Host.MakePrefab(level);

            menu.panelNotification = Close(Obj("PanelNotification", canvas, false), "ButtonCloseNotification");
            menu.textNotification = Label("TextNotification", menu.panelNotification.transform);
            menu.panelShop = Shared(canvas).gameObject;
            menu.buttonBack = Btn("ButtonBack", canvas);

            LoadAppController loadApp = Add<LoadAppController>("AppPromotion", canvas);
            loadApp.timeToShowAppPromotion = 3;
            AppPromotionController app = Add<AppPromotionController>("App", loadApp.transform, false);
            loadApp.app = app.gameObject;
            app.button = Btn("ButtonApp", app.transform, app.OnClick, false).gameObject;
            app.icon = Add<RawImage>("Icon", app.button.transform);
            app.textName = Label("TextName", app.button.transform);
        }

        static void Loading()
        {
            Transform canvas = Canvas();
            Img("Background", canvas, "loading_background").gameObject.AddComponent<MovingMaterial>().speedMove = new Vector2(0.1f, 0);
            LoadingSceneManager manager = Add<LoadingSceneManager>("LoadingSceneManager", canvas);
            manager.LoadingText = Label("TextLoading", manager.transform, "LOADING");
            manager.imageLoading = Img("ImageLoading", manager.transform, "loading_bar");
            manager.imageLoading.fillAmount = 0;
            Add<LoadingScene>("LoadingScene", null);
        }

        static BlockController Cell(string sprite)
        {
            BlockController cell = Btn("Cell", null, null, true, false).gameObject.AddComponent<BlockController>();
            cell.button = cell.GetComponent<Button>();
            cell.icon = cell.GetComponent<Image>();
            cell.icon.sprite = Sprite(sprite);
            cell.activeObj = Img("CanClick", cell.transform, "can_click", false).gameObject;
            cell.trapObj = Img("Trap", cell.transform, "trap", false).gameObject;
            return Host.MakePrefab(cell);
        }

        static T Tut<T>(string name) where T : Component
        {
            // A later root with a canvas of its own (an overlay), which its image fills.
            Button tut = Btn(name, null);
            tut.gameObject.AddComponent<Canvas>();
            Label("TextTut", tut.transform, "Tap a block next to the dino to lead it to the food");
            return Host.MakePrefab(tut.gameObject.AddComponent<T>());
        }

        // "GameScene", and "GameTestScene" with TestSceneController in BlockManager's place.
        static void Game(bool test)
        {
            Persistent();
            Transform canvas = Canvas();
            BlockManager blocks = test ? Add<TestSceneController>("BlockManager", canvas) : Add<BlockManager>("BlockManager", canvas);
            Transform board = blocks.transform;
            blocks.canvas = canvas.GetComponent<Canvas>();
            blocks.textLevel = Label("TextLevel", board);
            blocks.textNumberBlock = Label("TextMoves", board);
            blocks.textNumberBlock.gameObject.AddComponent<Animator>();
            blocks.textNumberStar = Label("TextStars", board);
            blocks.gridLayout = Add<GridLayoutGroup>("Grid", board);
            ((RectTransform)blocks.gridLayout.transform).sizeDelta = new Vector2(1000, 1000);
            blocks.gridLayout.spacing = new Vector2(5, 5);
            blocks.maxCellSize = 200;
            blocks.blockPrefab = Cell("block");
            blocks.blockStartPrefab = Cell("block_start");
            blocks.blockEndPrefab = Cell("block_end");
            blocks.markerEnd = Img("MarkerEnd", board, "food", false).gameObject;
            blocks.markerStart = Obj("MarkerStart", board, false);
            blocks.character = Img("Dino", blocks.markerStart.transform, "dino_down");
            blocks.character.gameObject.AddComponent<Animator>();
            blocks.spriteLeft = Sprite("dino_left");
            blocks.spriteRight = Sprite("dino_right");
            blocks.spriteUp = Sprite("dino_up");
            blocks.spriteDown = Sprite("dino_down");
            blocks.stars = Enumerable.Range(0, 3).Select(n => (RectTransform)Img("Star", board, "star", false).transform).ToArray();
            blocks.panelNotification = Close(Obj("PanelNotification", canvas, false), "ButtonCloseNotification");
            Label("TextNotification", blocks.panelNotification.transform);
            blocks.panelNotification.AddComponent<AutoInvisible>().timeOutDefault = 2;
            blocks.tutChap1 = Tut<TutController>("TutChap1");
            blocks.tutChap2 = Tut<TutChap2Controller>("TutChap2");
            blocks.panelNonClick = Cover(Obj("PanelNonClick", canvas, false).transform).gameObject;
            blocks.buttonPause = Btn("ButtonPause", board);
            blocks.buttonHint = Btn("ButtonHint", board, blocks.ShowHint);
            blocks.buttonRestart = Btn("ButtonRestart", board, blocks.Restart);
            if (test)
            {
                ((TestSceneController)blocks).buttonBack = Btn("ButtonBack", board);
            }
            ButtonTut buttonTut = Btn("ButtonTut", board).gameObject.AddComponent<ButtonTut>();
            buttonTut.tutPrefab = blocks.tutChap1;
            buttonTut.GetComponent<Button>().onClick.AddListener(buttonTut.ShowTut);

            GUIManager gui = Add<GUIManager>("GUIManager", null);
            PanelComplete complete = Cover(Add<PanelComplete>("PanelComplete", canvas, false));
            complete.buttonNext = Btn("ButtonNext", complete.transform);
            complete.buttonRestart = Btn("ButtonCompleteRestart", complete.transform);
            complete.stars = Enumerable.Range(0, 3).Select(n => Img("Star", complete.transform, "star").gameObject).ToArray();
            complete.panelReward = Obj("PanelReward", complete.transform);
            Label("TextReward", complete.panelReward.transform, "+5");
            complete.panelNoReward = Obj("PanelNoReward", complete.transform);
            complete.imageCoin = Img("ImageCoin", complete.panelReward.transform, "coin").transform;
            complete.gameObject.AddComponent<ObjectWithSound>().soundClip = new AudioClip { name = "win" };
            PanelLose lose = Cover(Add<PanelLose>("PanelLose", canvas, false));
            lose.buttonRestart = Btn("ButtonLoseRestart", lose.transform);
            lose.buttonHome = Btn("ButtonLoseHome", lose.transform);
            lose.gameObject.AddComponent<ObjectWithSound>().soundClip = new AudioClip { name = "lose" };
            PanelPauseController pause = Cover(Add<PanelPauseController>("PanelPause", canvas, false));
            pause.buttonRestart = Btn("ButtonPauseRestart", pause.transform);
            pause.buttonHome = Btn("ButtonPauseHome", pause.transform);
            pause.blockManager = blocks;
            PanelRating rating = Cover(Add<PanelRating>("PanelRating", canvas, false));
            rating.panelComplete = complete;
            rating.imageStar = Enumerable.Range(1, 5).Select(n => Btn("ButtonStar" + n, rating.transform, () => rating.OnClickStar(n)).GetComponent<Image>()).ToArray();
            rating.buttonRate = Btn("ButtonRateUs", rating.transform, rating.Rate);
            Btn("ButtonCloseRating", rating.transform, rating.ClosePanel);
            blocks.panelComplete = gui.panelComplete = complete;
            blocks.panelLose = gui.panelLose = lose;
            blocks.panelPause = pause.gameObject;
            gui.panelPause = pause;
            gui.panelRating = rating;
            gui.panelShop = Shared(canvas);
            gui.panelFreeCoin = FindIn<PanelFreeCoin>(canvas);
            gui.panelGetFreeCoin = FindIn<PanelGetFreeCoin>(canvas);
            Btn("ButtonShop", board, gui.ShowShop);
            Add<GameManager>("GameManager", null).blockManager = blocks;
        }

        static T FindIn<T>(Transform parent) where T : Component
        {
            return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<T>()).First(c => c != null);
        }

        static void LevelEditor()
        {
            Transform canvas = Canvas();
            BlockEditorManager editor = Add<BlockEditorManager>("BlockEditorManager", canvas);
            Transform panel = editor.transform;
            editor.gridLayout = Add<GridLayoutGroup>("Grid", panel);
            ((RectTransform)editor.gridLayout.transform).sizeDelta = new Vector2(800, 800);
            ButtonBlock block = Btn("ButtonBlock", null, null, true, false).gameObject.AddComponent<ButtonBlock>();
            block.button = block.GetComponent<Button>();
            block.icon = block.GetComponent<Image>();
            block.textPath = Label("TextPath", block.transform);
            block.textPath.gameObject.SetActive(false);
            block.activeObj = Img("CanBePath", block.transform, "can_click", false).gameObject;
            editor.buttonBlockPrefab = Host.MakePrefab(block);
            editor.inputChapter = Input("InputChapter", panel);
            editor.inputLevel = Input("InputLevel", panel);
            editor.buttonLoad = Btn("ButtonLoad", panel, null, true, false);
            editor.buttonCreate = Btn("ButtonCreate", panel, null, true, false);
            editor.buttonDrawMap = Btn("ButtonDrawMap", panel, null, true, false);
            editor.buttonDrawPath = Btn("ButtonDrawPath", panel, null, true, false);
            editor.buttonStar = Btn("ButtonStar", panel, null, true, false);
            editor.buttonSave = Btn("ButtonSave", panel, null, true, false);
            editor.buttonImage = Btn("ButtonImage", panel, null, true, false);
            editor.buttonTestMap = Btn("ButtonTestMap", panel, null, true, false);
            editor.buttonChangeBlock = Btn("ButtonChangeBlock", panel, null, true, false);
            editor.textNumberBlock = Label("TextNumberBlock", panel);
            editor.textNumberStar = Label("TextNumberStar", panel);
            editor.stars = Enumerable.Range(0, 3).Select(n => (RectTransform)Img("Star", panel, "star", false).transform).ToArray();
            editor.panelNotification = Close(Obj("PanelNotification", canvas, false), "ButtonCloseNotification", false);
            Label("TextNotification", editor.panelNotification.transform);

            editor.panelSelectTiled = Add<PanelSelectTiled>("PanelSelectTiled", canvas);
            Transform tiles = editor.panelSelectTiled.transform;
            editor.panelSelectTiled.toggleGroup = tiles.gameObject.AddComponent<ToggleGroup>();
            editor.panelSelectTiled.tiledContent = Obj("Content", tiles).transform;
            ButtonSelectTiled tile = Add<ButtonSelectTiled>("Tile", null);
            tile.toggle = tile.gameObject.AddComponent<Toggle>();
            tile.icon = Img("Icon", tile.transform);
            tile.textNameTiled = Label("TextName", tile.transform);
            editor.panelSelectTiled.buttonSelectTiled = Host.MakePrefab(tile);

            editor.panelCreate = Cover(Add<PanelCreateController>("PanelCreate", canvas, false));
            editor.panelCreate.inputWidth = Input("InputWidth", editor.panelCreate.transform);
            editor.panelCreate.inputHeight = Input("InputHeight", editor.panelCreate.transform);
            editor.panelCreate.buttonCreate = Btn("ButtonOK", editor.panelCreate.transform, null, true, false);
            editor.panelSelectTiled.blockDatabase = Database(null).blockDatabase;
        }
    }
}
