// The Level scene's Canvas: every panel, text and button that the game's UI code refers to, wired to UILogic, and the
// UI's prefabs.
using System.Collections.Generic;
using Base;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Builds the Canvas (screen space: its position is the screen centre and its size the screen, children are offset
	/// from their parent's centre in pixels). Buttons are named after their handler ("Confirm:true" when it takes an
	/// argument), the build menu buttons after their TileType.
	/// </summary>
	public static class LevelUi
	{
		/// <summary>
		/// Read from Screen on every use, so all positions in Build follow the screen size at the
		/// moment Build runs.
		/// </summary>
		static float W
		{
			get { return Screen.width; }
		}

		static float H
		{
			get { return Screen.height; }
		}

		/// <summary>
		/// Returns the UILogic on a full-screen Canvas whose panel fields are filled in the order
		/// below; seedSpots is the number of objective arrows given to the tutorial.
		/// </summary>
		public static UILogic Build(ConfigUI config, Transform prefabs, int seedSpots)
		{
			GameObject canvasObject = SceneKit.Ui("Canvas", null, W / 2f, H / 2f, W, H);
			Canvas canvas = canvasObject.AddComponent<Canvas>();
			UILogic ui = canvasObject.AddComponent<UILogic>();
			ui.config = config;
			ui.mainCanvas = canvas;
			// Every panel hangs under this transform, and their offsets are taken from the screen
			// centre.
			Transform c = canvasObject.transform;

			// The notification panel is built first, so it comes first among the Canvas children.
			ui.notificationPanel = NotificationPanel(c, prefabs);
			ui.resourcePanel = ResourcePanel(c);
			ui.spawnPanel = SpawnPanel(c);
			ui.warningPanel = WarningPanel(c);
			// Offsetting by W/2 - 60 and H/2 - 60 puts the 80x80 button's centre 60 px in from the
			// top-right corner, which leaves a 20 px margin. On 1920x1080 the offset is (900,
			// 480).
			ui.pauseButton = SceneKit.Panel("PauseButton", c, W / 2f - 60f, H / 2f - 60f, 80f, 80f);
			ui.pauseButton.AddComponent<Image>().sprite = Sprite.Create("pauseButton");
			SceneKit.AddButton(ui.pauseButton, () => ui.PauseButton());
			// The build menu has to exist before TutorialPanel runs, because the tutorial finds
			// its build arrows' parents by path ("BuildMenu/ROOTS" and so on). If it were built
			// later, Transform.Find would return null.
			ui.buildMenu = BuildMenu(c);
			ui.tutorialPanel = TutorialPanel(c, seedSpots);
			ui.pausePanel = PausePanel(c);
			ui.victoryPanel = VictoryPanel(c);
			ui.defeatPanel = DefeatPanel(c);
			ui.mainMenuPanel = MainMenuPanel(c);
			ui.loadingPanel = LoadingPanel(c);

			// The three bars and the blast are parented under prefabs, not the Canvas, and are
			// stored as prefab fields.
			ui.prefabHealthFillBar = WorldBar("HealthBar", prefabs);
			ui.prefabProgressFillBar = WorldBar("ProgressBar", prefabs);
			ui.prefabEnergyFillBar = WorldBar("EnergyBar", prefabs);
			SeederBlast blast = SceneKit.Node("SeederBlast", prefabs).AddComponent<SeederBlast>();
			blast.kill = true;
			blast.center = true;
			ui.prefabSeederBlast = blast.gameObject;

			// These UILogic field names are passed as strings, so the compiler does not check them
			// against the class; renaming a field means editing this list too.
			SceneKit.Placeholders(ui, "backgroundMusic", "clickSound", "buildSound", "destroySound", "unlockSound", "shootSound",
				"blastSound", "eatSound", "spawnBarracksSound", "alertSound", "expandSound", "winSound");
			return ui;
		}

		static NotificationPanelLogic NotificationPanel(Transform c, Transform prefabs)
		{
			// Centred and screen-sized, so the panel covers the whole Canvas.
			NotificationPanelLogic panel = SceneKit.Ui("NotificationPanel", c, 0f, 0f, W, H).AddComponent<NotificationPanelLogic>();

			// Both markers are made under prefabs and handed to the panel as prefabs, not as live
			// Canvas children.
			Image enemyImage = SceneKit.Picture("EnemyMarker", prefabs, "enemyMarker", 0f, 0f, 64f, 64f);
			EnemyMarker enemy = enemyImage.gameObject.AddComponent<EnemyMarker>();
			enemy.image = enemyImage;
			enemy.countText = SceneKit.Label("Count", enemyImage.transform, 0f, 0f, 40f, 40f);
			enemy.effect = enemyImage.gameObject.AddComponent<BaseSimpleEffectsUI>();
			panel.enemyMarkerPrefab = enemyImage.gameObject;

			Image alertImage = SceneKit.Picture("AlertMarker", prefabs, "alertMarker", 0f, 0f, 64f, 64f);
			AlertMarker alert = alertImage.gameObject.AddComponent<AlertMarker>();
			alert.image = alertImage;
			alert.effect = alertImage.gameObject.AddComponent<BaseSimpleEffectsUI>();
			panel.alertMarkerPrefab = alertImage.gameObject;
			return panel;
		}

		/// <summary>
		/// A UI bar: BaseFillBar2D scaling its Fill image.
		/// </summary>
		static BaseFillBar2D UiBar(string name, Transform parent, float x, float y, float w, float h)
		{
			// The Fill image is the same size as the bar and centred on it. percent starts at 0,
			// so the bar starts empty.
			GameObject bar = SceneKit.Ui(name, parent, x, y, w, h);
			BaseFillBar2D fill = bar.AddComponent<BaseFillBar2D>();
			fill.fillImage = SceneKit.Picture("Fill", bar.transform, "fillBar", 0f, 0f, w, h);
			fill.percent = 0f;
			return fill;
		}

		static ResourcePanelLogic ResourcePanel(Transform c)
		{
			// Centred at H/2 - 50 with a height of 90, the panel's top edge sits 5 px below the
			// top of the screen.
			GameObject go = SceneKit.Panel("ResourcePanel", c, 0f, H / 2f - 50f, 900f, 90f);
			ResourcePanelLogic panel = go.AddComponent<ResourcePanelLogic>();
			// There are three groups, centred at x -300, 0 and 300. In each, the icon is at centre
			// - 70 and the count at centre + 30, with the bar 40 px lower at the centre. For seeds
			// that gives -370, -270 and -300.
			panel.seedIcon = SceneKit.Picture("SeedIcon", go.transform, "seedIcon", -370f, 10f, 48f, 48f);
			panel.seedsCountLabel = SceneKit.Label("SeedsCount", go.transform, -270f, 10f, 120f, 40f, "0");
			panel.progressSeed = UiBar("SeedBar", go.transform, -300f, -30f, 180f, 12f);
			panel.waterIcon = SceneKit.Picture("WaterIcon", go.transform, "waterIcon", -70f, 10f, 48f, 48f);
			panel.waterCountLabel = SceneKit.Label("WaterCount", go.transform, 30f, 10f, 120f, 40f, "0");
			panel.progressWater = UiBar("WaterBar", go.transform, 0f, -30f, 180f, 12f);
			panel.nutrientsIcon = SceneKit.Picture("NutrientsIcon", go.transform, "nutrientsIcon", 230f, 10f, 48f, 48f);
			panel.nutrientsCountLabel = SceneKit.Label("NutrientsCount", go.transform, 330f, 10f, 120f, 40f, "0");
			panel.progressNutrients = UiBar("NutrientsBar", go.transform, 300f, -30f, 180f, 12f);
			return panel;
		}

		static SpawnPanelLogic SpawnPanel(Transform c)
		{
			// Placed 80 px below the resource panel's centre, and marked hidden when built.
			GameObject go = SceneKit.Panel("SpawnPanel", c, 0f, H / 2f - 130f, 320f, 60f);
			SpawnPanelLogic panel = go.AddComponent<SpawnPanelLogic>();
			panel.spawnDarkBarracksIcon = SceneKit.Picture("Icon", go.transform, "spawnDarkBarracksIcon", -130f, 0f, 48f, 48f);
			panel.spawnTime = UiBar("SpawnBar", go.transform, 30f, 0f, 240f, 16f);
			panel.hidden = true;
			return panel;
		}

		static WarningPanelLogic WarningPanel(Transform c)
		{
			// The warning caption is created but no reference to it is stored, so
			// WarningPanelLogic gets no Text from this builder.
			GameObject go = SceneKit.Panel("WarningPanel", c, 0f, 150f, 700f, 70f);
			WarningPanelLogic panel = go.AddComponent<WarningPanelLogic>();
			SceneKit.Caption("WarningText", go.transform, "Warning_Text", 0f, 0f);
			return panel;
		}

		static BuildMenu BuildMenu(Transform c)
		{
			// The Image in the background is 260x260, the same size as the menu panel.
			GameObject go = SceneKit.Panel("BuildMenu", c, 0f, 0f, 260f, 260f);
			BuildMenu menu = go.AddComponent<BuildMenu>();
			SceneKit.Placeholders(menu, "checkSprite", "disabledCheckSprite", "lockedSprite");
			// Fades returns the object it is given, which lets the fading background be assigned
			// in one expression.
			menu.backgroundObject = SceneKit.Fades(SceneKit.Picture("Background", go.transform, "buildMenuBackground", 0f, 0f, 260f, 260f).gameObject);

			// The six buttons sit on a circle of radius 100, 60 degrees apart and clockwise from
			// the top. The value 87 rounds 100·sin 60° (86.6), and 50 is 100·cos 60°. Each
			// button's object is named after its TileType.
			menu.rootButtonObject = BuildButton(menu, TileType.ROOTS, 0f, 100f);
			menu.waterButtonObject = BuildButton(menu, TileType.WATER_EXTRACTOR, 87f, 50f);
			menu.nutrientButtonObject = BuildButton(menu, TileType.NUTRIENT_EXTRACTOR, 87f, -50f);
			menu.seedButtonObject = BuildButton(menu, TileType.SEEDER, 0f, -100f);
			menu.protectorButtonObject = BuildButton(menu, TileType.PROTECTOR, -87f, -50f);
			menu.barrackButtonObject = BuildButton(menu, TileType.BARRACKS, -87f, 50f);

			// The description sits beside the menu (DescriptionPanel.SetPosition moves it); its button builds.
			GameObject d = SceneKit.Panel("Click", go.transform, 280f, 0f, 300f, 260f);
			// Offset 280 with width 300 puts the panel's left edge at x 130, which is exactly the
			// menu's right edge (260 / 2).
			d.AddComponent<Image>().sprite = Sprite.Create("descriptionPanel");
			DescriptionPanel description = d.AddComponent<DescriptionPanel>();
			SceneKit.AddButton(d, () => description.Click());
			Transform t = d.transform;
			// Title, description and requirement are stacked downward at y 100, 40 and -20. The
			// cost row at -80 holds icon/label pairs for seeds, water and nutrients.
			description.titleText = SceneKit.Label("Title", t, 0f, 100f, 280f, 36f);
			description.descriptionText = SceneKit.Label("Description", t, 0f, 40f, 280f, 80f);
			description.requirementText = SceneKit.Label("Requirement", t, 0f, -20f, 280f, 36f);
			description.requirementText.gameObject.AddComponent<BaseSimpleEffectsUI>();
			description.buildSeedIcon = SceneKit.Picture("SeedIcon", t, "buildSeedIcon", -110f, -80f, 32f, 32f);
			description.costSeedsText = SceneKit.Label("CostSeeds", t, -70f, -80f, 50f, 32f);
			description.costSeedsText.gameObject.AddComponent<BaseSimpleEffectsUI>();
			description.buildWaterIcon = SceneKit.Picture("WaterIcon", t, "buildWaterIcon", -20f, -80f, 32f, 32f);
			description.costWaterText = SceneKit.Label("CostWater", t, 20f, -80f, 50f, 32f);
			description.costWaterText.gameObject.AddComponent<BaseSimpleEffectsUI>();
			description.buildNutrientsIcon = SceneKit.Picture("NutrientsIcon", t, "buildNutrientsIcon", 70f, -80f, 32f, 32f);
			description.costNutrientsText = SceneKit.Label("CostNutrients", t, 110f, -80f, 50f, 32f);
			description.costNutrientsText.gameObject.AddComponent<BaseSimpleEffectsUI>();
			menu.descriptionPanel = description;
			return menu;
		}

		static BuildMenuButton BuildButton(BuildMenu menu, TileType type, float x, float y)
		{
			// The TileType name gives both the object name that tutorial lookups match and the
			// suffix of both sprite names.
			string name = type.ToString();
			Sprite original = Sprite.Create("originalSprite." + name);
			// The Picture is created without a sprite name. The same Sprite object is then put on
			// the image and in originalSprite, so the button keeps the sprite it started with.
			Image image = SceneKit.Picture(name, menu.transform, null, x, y, 80f, 80f);
			image.sprite = original;
			BuildMenuButton button = image.gameObject.AddComponent<BuildMenuButton>();
			button.tileToBuild = type;
			button.originalSprite = original;
			button.originalDisabledSprite = Sprite.Create("originalDisabledSprite." + name);
			// The click handler goes on the image's own object, so clicking anywhere on the 80x80
			// image calls BuildMenuButton.Click.
			SceneKit.AddButton(image.gameObject, () => button.Click());
			return button;
		}

		/// <summary>
		/// A tutorial arrow: a hidden, fading Image with an Animator (trigger "Reset").
		/// </summary>
		static GameObject Arrow(string name, Transform parent, string spriteName, float x, float y)
		{
			Image image = SceneKit.Picture(name, parent, spriteName, x, y, 48f, 48f);
			// The controller name is the sprite name plus "Animator", so each arrow kind needs a
			// controller of that name.
			image.gameObject.AddComponent<Animator>().runtimeAnimatorController = SceneKit.Controller(spriteName + "Animator");
			return SceneKit.Hidden(SceneKit.Fades(image.gameObject));
		}

		static TutorialPanelLogic TutorialPanel(Transform c, int seedSpots)
		{
			// The whole panel is passed through Hidden, and so are its arrows and step panels as
			// children.
			GameObject go = SceneKit.Hidden(SceneKit.Ui("TutorialPanel", c, 0f, 0f, W, H));
			TutorialPanelLogic tutorial = go.AddComponent<TutorialPanelLogic>();
			Transform t = go.transform;
			tutorial.tileArrow = Arrow("TileArrow", t, "tileArrow", 0f, 0f);

			tutorial.introPanel = SceneKit.Panel("IntroPanel", t, 0f, 0f, 900f, 420f);
			Transform intro = tutorial.introPanel.transform;
			tutorial.intro1Text = SceneKit.Caption("Intro1Text", intro, "Tutorial_Intro1", 0f, 120f, 860f, 60f);
			SceneKit.Fades(tutorial.intro1Text.gameObject);
			tutorial.intro2Text = SceneKit.Caption("Intro2Text", intro, "Tutorial_Intro2", 0f, 40f, 860f, 80f);
			SceneKit.Fades(tutorial.intro2Text.gameObject);
			// The continue button is wrapped in Fades and stored as a GameObject. The skip button
			// below is stored without Fades.
			tutorial.introButton = SceneKit.Fades(SceneKit.TextButton("IntroContinueButton", intro, "Common_Continue", () => tutorial.IntroContinueButton(), 0f, -70f).gameObject);
			tutorial.introHideButton = SceneKit.TextButton("HideTutorial", intro, "Tutorial_SkipTutorial", () => tutorial.HideTutorial(), 0f, -150f).gameObject;

			// One out variable is reused for every StepPanel call, so each value must be copied
			// into its field before the next call overwrites it.
			GameObject hide;
			tutorial.roots1Panel = StepPanel("Roots1Panel", t, "Tutorial_Roots1", tutorial, out hide);
			tutorial.roots1HideButton = hide;
			tutorial.roots2Panel = StepPanel("Roots2Panel", t, "Tutorial_Roots2", tutorial, out hide);
			tutorial.roots2HideButton = hide;
			tutorial.roots3Panel = StepPanel("Roots3Panel", t, "Tutorial_Roots3", tutorial, out hide);
			tutorial.roots3HideButton = hide;
			tutorial.waterPanel = StepPanel("WaterPanel", t, "Tutorial_Water", tutorial, out hide);
			tutorial.waterHideButton = hide;
			tutorial.nutrientsPanel = StepPanel("NutrientsPanel", t, "Tutorial_Nutrients", tutorial, out hide);
			tutorial.nutrientsHideButton = hide;
			tutorial.collectPanel = StepPanel("CollectPanel", t, "Tutorial_Collect", tutorial, out hide);
			tutorial.collectHideButton = hide;

			tutorial.enemyPanel = ContinuePanel("EnemyPanel", t, "Tutorial_Enemy", tutorial);
			tutorial.objectivePanel = ContinuePanel("ObjectivePanel", t, "Tutorial_Objective", tutorial);
			tutorial.unlockPanel = ContinuePanel("UnlockPanel", t, "Tutorial_Unlock", tutorial);

			// The build arrows sit on their buttons in the build menu (built before this panel).
			tutorial.rootArrow = Arrow("RootArrow", c.Find("BuildMenu/ROOTS"), "rootArrow", 0f, 60f);
			tutorial.waterArrow = Arrow("WaterArrow", c.Find("BuildMenu/WATER_EXTRACTOR"), "waterArrow", 0f, 60f);
			tutorial.nutrientsArrow = Arrow("NutrientsArrow", c.Find("BuildMenu/NUTRIENT_EXTRACTOR"), "nutrientsArrow", 0f, 60f);

			// One arrow is added per seed spot, all at the panel centre. If seedSpots is zero or
			// negative, the list stays empty.
			tutorial.objectiveArrows = new List<GameObject>();
			for (int i = 0; i < seedSpots; i++)
			{
				tutorial.objectiveArrows.Add(Arrow("ObjectiveArrow_" + i, t, "objectiveArrow", 0f, 0f));
			}
			return tutorial;
		}

		/// <summary>
		/// A tutorial step: its text and a HideTutorial button (skip), shown to players who have won before.
		/// </summary>
		static GameObject StepPanel(string name, Transform parent, string captionKey, TutorialPanelLogic tutorial, out GameObject hideButton)
		{
			// Centred at -H/2 + 110 with height 160, the panel's bottom edge is 30 px above the
			// bottom of the screen. ContinuePanel uses the same box.
			GameObject panel = SceneKit.Panel(name, parent, 0f, -H / 2f + 110f, 900f, 160f);
			SceneKit.Caption("Text", panel.transform, captionKey, 0f, 30f, 860f, 60f);
			// The skip button is 200 px wide, while ContinuePanel's button is 240.
			hideButton = SceneKit.TextButton("HideTutorial", panel.transform, "Common_Skip", () => tutorial.HideTutorial(), 0f, -40f, 200f, 48f).gameObject;
			return panel;
		}

		/// <summary>
		/// A tutorial step that waits for its ContinueButton.
		/// </summary>
		static GameObject ContinuePanel(string name, Transform parent, string captionKey, TutorialPanelLogic tutorial)
		{
			GameObject panel = SceneKit.Panel(name, parent, 0f, -H / 2f + 110f, 900f, 160f);
			SceneKit.Caption("Text", panel.transform, captionKey, 0f, 30f, 860f, 60f);
			// The continue button is not returned or stored; only its handler links it to the
			// tutorial.
			SceneKit.TextButton("ContinueButton", panel.transform, "Common_Continue", () => tutorial.ContinueButton(), 0f, -40f, 240f, 48f);
			return panel;
		}

		static PausePanelLogic PausePanel(Transform c)
		{
			GameObject go = SceneKit.Panel("PausePanel", c, 0f, 0f, 760f, 600f);
			PausePanelLogic pause = go.AddComponent<PausePanelLogic>();
			Transform t = go.transform;
			// The captions and labels run down from y 250 to -30, and the three buttons are spaced
			// 70 px apart below them.
			SceneKit.Caption("Title", t, "Pause_Title", 0f, 250f);
			SceneKit.Caption("ObjectiveLabel", t, "Pause_Objective", 0f, 190f);
			pause.objectiveText = SceneKit.Label("Objective", t, 0f, 150f, 720f, 40f);
			SceneKit.Caption("BonusLabel", t, "Pause_Bonus", 0f, 100f);
			pause.bonusObjectiveText1 = SceneKit.Label("BonusObjective1", t, 0f, 60f, 720f, 40f);
			pause.bonusObjectiveText2 = SceneKit.Label("BonusObjective2", t, 0f, 20f, 720f, 40f);
			pause.gameTime = SceneKit.Label("GameTime", t, 0f, -30f, 720f, 40f);
			// The caption key is null, and the Text component is kept in soundButtonText so the
			// pause logic holds that label.
			pause.soundButtonText = SceneKit.TextButton("SoundButton", t, null, () => pause.SoundButton(), 0f, -100f).GetComponent<Text>();
			SceneKit.TextButton("SaveQuitButton", t, "Pause_SaveQuit", () => pause.SaveQuitButton(), 0f, -170f);
			SceneKit.TextButton("ContinueButton", t, "Common_Continue", () => pause.ContinueButton(), 0f, -240f);
			return pause;
		}

		static VictoryPanelLogic VictoryPanel(Transform c)
		{
			GameObject go = SceneKit.Panel("VictoryPanel", c, 0f, 0f, 800f, 640f);
			VictoryPanelLogic victory = go.AddComponent<VictoryPanelLogic>();
			Transform t = go.transform;
			SceneKit.Caption("Title", t, "Victory_Title", 0f, 280f);
			// Every row goes through Fading. Labels sit in a left column at x -180 and values in a
			// right column at x 180, with rows 50 px apart from y 160 to -100.
			victory.gameTimeText = Fading(SceneKit.Label("GameTime", t, 0f, 220f));
			victory.baseScoreLabel = Fading(SceneKit.Caption("BaseScoreLabel", t, "Victory_BaseScore", -180f, 160f, 360f, 40f));
			victory.baseScoreValue = Fading(SceneKit.Label("BaseScoreValue", t, 180f, 160f, 300f, 40f));
			victory.bonusTimeLabel = Fading(SceneKit.Caption("BonusTimeLabel", t, "Victory_BonusTime", -180f, 110f, 360f, 40f));
			victory.bonusTimeValue = Fading(SceneKit.Label("BonusTimeValue", t, 180f, 110f, 300f, 40f));
			victory.altarLabel = Fading(SceneKit.Caption("AltarLabel", t, "Victory_Altars", -180f, 60f, 360f, 40f));
			victory.altarValue = Fading(SceneKit.Label("AltarValue", t, 180f, 60f, 300f, 40f));
			victory.lostTreesLabel = Fading(SceneKit.Caption("LostTreesLabel", t, "Victory_LostTrees", -180f, 10f, 360f, 40f));
			victory.lostTreesValue = Fading(SceneKit.Label("LostTreesValue", t, 180f, 10f, 300f, 40f));
			victory.totalScoreLabel = Fading(SceneKit.Caption("TotalScoreLabel", t, "Victory_Total", -180f, -50f, 360f, 40f));
			victory.totalScoreValue = Fading(SceneKit.Label("TotalScoreValue", t, 180f, -50f, 300f, 40f));
			// Only the total score value gets BaseScoreLabelUI.
			victory.totalScoreValue.gameObject.AddComponent<BaseScoreLabelUI>();
			victory.highScoreLabel = Fading(SceneKit.Caption("HighScoreLabel", t, "Victory_HighScore", -180f, -100f, 360f, 40f));
			victory.highScoreValue = Fading(SceneKit.Label("HighScoreValue", t, 180f, -100f, 300f, 40f));
			victory.newHighScore = Fading(SceneKit.Caption("NewHighScore", t, "Victory_NewHighScore", 0f, -150f));
			victory.hardUnlocked = Fading(SceneKit.Caption("HardUnlocked", t, "Victory_HardUnlocked", 0f, -200f));
			victory.continueButton = SceneKit.Fades(SceneKit.TextButton("ContinueButton", t, "Common_Continue", () => victory.ContinueButton(), 0f, -270f).gameObject);
			return victory;
		}

		/// <summary>
		/// Returns the same Text it is given, so a Label or Caption call can be wrapped inline
		/// while the result is still assigned to a Text field.
		/// </summary>
		static Text Fading(Text text)
		{
			SceneKit.Fades(text.gameObject);
			return text;
		}

		static DefeatPanelLogic DefeatPanel(Transform c)
		{
			GameObject go = SceneKit.Panel("DefeatPanel", c, 0f, 0f, 700f, 400f);
			DefeatPanelLogic defeat = go.AddComponent<DefeatPanelLogic>();
			SceneKit.Caption("Title", go.transform, "Defeat_Title", 0f, 120f);
			SceneKit.Caption("Text", go.transform, "Defeat_Text", 0f, 40f);
			// The defeat panel keeps no text references; its logic is reached only through the
			// continue button.
			SceneKit.TextButton("ContinueButton", go.transform, "Common_Continue", () => defeat.ContinueButton(), 0f, -100f);
			return defeat;
		}

		static MainMenuPanelLogic MainMenuPanel(Transform c)
		{
			GameObject go = SceneKit.Panel("MainMenuPanel", c, 0f, 0f, W, H);
			MainMenuPanelLogic menu = go.AddComponent<MainMenuPanelLogic>();
			// These sprite fields must be filled before the mode buttons below read
			// menu.unselectedModeImage and menu.hardIconLocked. Moving this line later would pass
			// those reads whatever the fields held before.
			SceneKit.Placeholders(menu, "hardIconUnlocked", "hardIconLocked", "unselectedModeImage", "selectedModeImage");
			Transform t = go.transform;

			menu.gameNamePanel = SceneKit.Panel("GameNamePanel", t, 0f, 250f, 900f, 120f);
			SceneKit.Caption("GameName", menu.gameNamePanel.transform, "Title_GameName", 0f, 0f, 860f, 100f);

			// The first menu, confirm, settings and language panels share the same centre (0,
			// -50). The first menu, settings and language panels also share the 400x440 size.
			menu.firstMenuPanel = SceneKit.Panel("FirstMenuPanel", t, 0f, -50f, 400f, 440f);
			Transform f = menu.firstMenuPanel.transform;
			// The six buttons are 64 px apart, from y 160 down to -160.
			menu.continueButton = SceneKit.TextButton("ContinueButton", f, "Common_Continue", () => menu.ContinueButton(), 0f, 160f).gameObject;
			SceneKit.TextButton("ConfirmNewGame", f, "Menu_NewGame", () => menu.ConfirmNewGame(), 0f, 96f);
			SceneKit.TextButton("ShowSettingsMenu", f, "Menu_Settings", () => menu.ShowSettingsMenu(), 0f, 32f);
			SceneKit.TextButton("ShowLeaderBoard", f, "Menu_Leaderboards", () => menu.ShowLeaderBoard(), 0f, -32f);
			SceneKit.TextButton("ShowAchievements", f, "Menu_Achievements", () => menu.ShowAchievements(), 0f, -96f);
			menu.exitButton = SceneKit.TextButton("Exit", f, "Menu_Exit", () => menu.Exit(), 0f, -160f).gameObject;

			menu.confirmPanel = SceneKit.Panel("ConfirmPanel", t, 0f, -50f, 800f, 300f);
			Transform confirm = menu.confirmPanel.transform;
			menu.confirmText = SceneKit.Caption("ConfirmText", confirm, "Confirm_Text", 0f, 60f, 760f, 80f).gameObject;
			// The object names follow the "handler:argument" form. The runner's FindButton matches
			// an object name, so "click Confirm:true" reaches this button.
			SceneKit.TextButton("Confirm:true", confirm, "Confirm_Yes", () => menu.Confirm(true), -130f, -60f, 200f, 56f);
			SceneKit.TextButton("Confirm:false", confirm, "Confirm_No", () => menu.Confirm(false), 130f, -60f, 200f, 56f);

			menu.settingPanel = SceneKit.Panel("SettingPanel", t, 0f, -50f, 400f, 440f);
			Transform s = menu.settingPanel.transform;
			// Like the pause sound button, the mute button has no caption key, and its Text is
			// kept for the menu logic.
			menu.muteButtonText = SceneKit.TextButton("MuteSounds", s, null, () => menu.MuteSounds(), 0f, 140f).GetComponent<Text>();
			menu.controlsButton = SceneKit.TextButton("ShowControls", s, "Settings_Controls", () => menu.ShowControls(), 0f, 70f).gameObject;
			SceneKit.TextButton("ShowLanguagePanel:true", s, "Settings_Language", () => menu.ShowLanguagePanel(true), 0f, 0f);
			SceneKit.TextButton("ClearData", s, "Settings_ClearData", () => menu.ClearData(), 0f, -70f);
			SceneKit.TextButton("ShowFirstMenu:true", s, "Common_Back", () => menu.ShowFirstMenu(true), 0f, -140f);

			// The controls panel sits lower (y -300) and wider than the other menu panels.
			menu.controlsPanel = SceneKit.Panel("ControlsPanel", t, 0f, -300f, 1100f, 80f);
			SceneKit.Caption("ControlsText", menu.controlsPanel.transform, "Controls_Text", 0f, 0f, 1080f, 60f);

			menu.languagePanel = SceneKit.Panel("LanguagePanel", t, 0f, -50f, 400f, 440f);
			Transform l = menu.languagePanel.transform;
			SceneKit.Caption("LanguageTitle", l, "Language_Title", 0f, 170f, 400f, 40f);
			string[] codes = { "en", "es", "ch", "ja", "ru" };
			for (int i = 0; i < codes.Length; i++)
			{
				// The code is copied into a variable declared inside the loop, so each lambda
				// captures its own value. Capturing codes[i] through the loop's shared i would
				// make every button read i = 5 after the loop.
				string code = codes[i];
				// Buttons fall 64 px per language: en 100, es 36, ch -28, ja -92, ru -156. Caption
				// keys use the upper-cased code, such as "Language_EN".
				SceneKit.TextButton("SelectLanguage:" + code, l, "Language_" + code.ToUpperInvariant(), () => menu.SelectLanguage(code), 0f, 100f - 64f * i);
			}

			menu.gameModePanel = SceneKit.Panel("GameModePanel", t, 0f, -50f, 1100f, 520f);
			Transform g = menu.gameModePanel.transform;
			SceneKit.Caption("ModeTitle", g, "Mode_Title", 0f, 230f);
			// marks is overwritten by each ModeButton call, so its three entries are read into the
			// menu's fields right after each call.
			GameObject[] marks;
			// The mode buttons are centred at x -320, 0 and 320, all at y 110.
			menu.gameModeEasyButtonImage = ModeButton("SelectGameModeEasy", g, "Mode_Easy", "easy", menu, () => menu.SelectGameModeEasy(), -320f, out marks);
			menu.easyCompleted = marks[0];
			menu.easyBonus1 = marks[1];
			menu.easyBonus2 = marks[2];
			menu.gameModeNormalButtonImage = ModeButton("SelectGameModeNormal", g, "Mode_Normal", "normal", menu, () => menu.SelectGameModeNormal(), 0f, out marks);
			menu.normalCompleted = marks[0];
			menu.normalBonus1 = marks[1];
			menu.normalBonus2 = marks[2];
			menu.gameModeHardButtonImage = ModeButton("SelectGameModeHard", g, "Mode_Hard", "hard", menu, () => menu.SelectGameModeHard(), 320f, out marks);
			menu.hardCompleted = marks[0];
			menu.hardBonus1 = marks[1];
			menu.hardBonus2 = marks[2];
			// The icon is a child of the hard mode button, 80 px right and 40 px up from its
			// centre. It starts with the locked sprite.
			Image hardIcon = SceneKit.Picture("HardIcon", menu.gameModeHardButtonImage.transform, null, 80f, 40f, 40f, 40f);
			hardIcon.sprite = menu.hardIconLocked;
			menu.hardIcon = hardIcon.gameObject;

			// The description panel and the locked text are both centred at y -60, so they
			// overlap.
			menu.gameModeDescriptionPanel = SceneKit.Panel("GameModeDescriptionPanel", g, 0f, -60f, 1000f, 150f);
			Transform d = menu.gameModeDescriptionPanel.transform;
			menu.gameModeObjective1Text = SceneKit.Label("Objective1", d, 0f, 50f, 960f, 40f);
			menu.gameModeObjective2Text = SceneKit.Label("Objective2", d, 0f, 0f, 960f, 40f);
			menu.gameModeObjective3Text = SceneKit.Label("Objective3", d, 0f, -50f, 960f, 40f);
			menu.gameModeLockedText = SceneKit.Caption("GameModeLockedText", g, "Mode_Locked", 0f, -60f, 960f, 40f);
			// The locked text and the play button go through both Fades and Hidden when they are
			// built.
			SceneKit.Hidden(SceneKit.Fades(menu.gameModeLockedText.gameObject));
			menu.gameModeSelectButton = SceneKit.Hidden(SceneKit.Fades(SceneKit.TextButton("SelectGameModeAndPlay", g, "Mode_Play", () => menu.SelectGameModeAndPlay(), 0f, -170f).gameObject));
			SceneKit.TextButton("ShowFirstMenu:true", g, "Common_Back", () => menu.ShowFirstMenu(true), 0f, -235f);
			return menu;
		}

		/// <summary>
		/// A game mode button (its Image shows the selected or unselected sprite), its caption and its three marks:
		/// completed, bonus 1 (all altars) and bonus 2 (within the bonus time).
		/// </summary>
		static Image ModeButton(string name, Transform parent, string captionKey, string mode, MainMenuPanelLogic menu, UnityEngine.Events.UnityAction handler, float x, out GameObject[] marks)
		{
			// The Picture is created without a sprite name, and the unselected-mode sprite is then
			// set directly from the menu.
			Image image = SceneKit.Picture(name, parent, null, x, 110f, 240f, 160f);
			image.sprite = menu.unselectedModeImage;
			SceneKit.AddButton(image.gameObject, handler);
			SceneKit.Caption("Caption", image.transform, captionKey, 0f, 20f, 220f, 40f);
			// The marks are returned in a fixed order (completed, bonus 1, bonus 2), and the
			// callers index them 0, 1, 2 in that order. Each sprite name is the mode prefix plus
			// the mark name.
			marks = new GameObject[]
			{
				SceneKit.Picture("Completed", image.transform, mode + "Completed", -60f, -40f, 36f, 36f).gameObject,
				SceneKit.Picture("Bonus1", image.transform, mode + "Bonus1", 0f, -40f, 36f, 36f).gameObject,
				SceneKit.Picture("Bonus2", image.transform, mode + "Bonus2", 60f, -40f, 36f, 36f).gameObject
			};
			return image;
		}

		static LoadingPanelLogic LoadingPanel(Transform c)
		{
			GameObject go = SceneKit.Panel("LoadingPanel", c, 0f, 0f, W, H);
			LoadingPanelLogic loading = go.AddComponent<LoadingPanelLogic>();
			// The caption sits 40 px above the centre, and the three images sit 80 px below it.
			SceneKit.Caption("LoadingText", go.transform, "Loading_Text", 0f, 40f, 400f, 50f);
			loading.images = new List<Image>();
			for (int i = 0; i < 3; i++)
			{
				// With x = -60 + 60i, the images land at -60, 0 and 60. All three use the same
				// sprite and start hidden.
				Image image = SceneKit.Picture("Image_" + i, go.transform, "loadingImage", -60f + 60f * i, -40f, 40f, 40f);
				SceneKit.Hidden(SceneKit.Fades(image.gameObject));
				loading.images.Add(image);
			}
			// This gives each image 0.25 s, so a full cycle of the three images takes 0.75 s,
			// assuming the loading logic steps through them in turn.
			loading.timePerImage = 0.25f;
			return loading;
		}

		/// <summary>
		/// A world-space bar (health or progress): BaseFillBar2D on the root over a back and a fill sprite.
		/// </summary>
		static GameObject WorldBar(string name, Transform prefabs)
		{
			// The root has no parent Canvas; it lives under prefabs and draws through sprite
			// renderers rather than UI Images.
			GameObject root = SceneKit.Node(name, prefabs);
			BaseFillBar2D bar = root.AddComponent<BaseFillBar2D>();
			// The back uses sorting order 10000 and the fill 10001, so the fill always draws over
			// its own back.
			SceneKit.SpriteNode("Back", root.transform, "barBack").sortingOrder = 10000;
			bar.fillSprite = SceneKit.SpriteNode("Fill", root.transform, "barFill");
			bar.fillSprite.sortingOrder = 10001;
			return root;
		}
	}
}
