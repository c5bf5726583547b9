using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The customization scene: the menu (category, item table, colour table, unlock button, coins) over a
/// player whose renderers share the category materials, a camera that moves to each category's view and
/// a preview camera that renders a copy of the player into a texture, over the street. Buttons: `press Customization
/// NextCategoryButtonPressed` (and the other *ButtonPressed); a colour swatch: `press Colors/01 Cell OnClick`.
/// </summary>
public static class CustomizationScene
{
    public static void Build()
    {
        GameObject menu = Make("Customization");
        UISprite lockedSprite = Sprite("LockedButton", menu.transform, "Locked");
        CustomizationMenuUIController controller = menu.Add<CustomizationMenuUIController>(
            "customizedCategorySprite", Sprite("CategoryIcon", menu.transform), "customizedCategoryLabel", Label("Category", menu.transform),
            "tableController", ItemTable(menu.transform), "colorTableController", ColorTable(menu.transform),
            "coinsTotalLabel", Label("Coins", menu.transform), "lockedButton", lockedSprite.gameObject.Add<UIImageButton>("target", lockedSprite),
            "lockedCostLabel", Label("LockedCost", menu.transform));
        CustomizationMenuUICoordinator coordinator = menu.Add<CustomizationMenuUICoordinator>("uiController", controller,
            "mainMenuSceneName", "MainMenu", "lockedCostTextFormat", "{0:#,0}");

        // The player on the stage, the camera that moves to the browsed category's view, and its views.
        GameObject player = Player("Player", null);
        GameObject camera = Make("Camera", null, 0f, 1.2f, -3f);
        camera.Add<Camera>();
        camera.Add<MovementController>("movementDurationBase", 0.5f);
        camera.Add<SmoothLookAt>("timingLogic", SmoothLookAt.TimingLogic.LateUpdate);
        Make("Scene").Add<CustomizationSceneController>("menuCoordinator", coordinator, "playerGameObject", player,
            "customizationCamera", camera.Add<CustomizationSceneCamera>(), "cameraConfigs", new List<CustomizationSceneCameraConfig>
            {
                View("Shirt", Make("Shirt View", null, 0f, 1.4f, -2f), player.transform.Find("Torso")),
                View("Shorts", Make("Shorts View", null, 0f, 0.8f, -1.6f), player.transform.Find("Hips"))
            });

        // The preview: a copy of the player, shown only while the camera renders it into the menu's texture.
        var texture = EngineHost.Asset<RenderTexture>("Customization Preview");
        GameObject preview = Make("Preview", null, 100f);
        preview.Add<Camera>("m_TargetTexture", texture);
        preview.Add<CustomizationTextureRenderer>();
        Player("Preview Player", preview.transform, 3f);
        Make("PreviewImage", menu.transform).Add<UITexture>("m_MainTexture", texture);

        // The street as the backdrop: there is no match difficulty here to name it.
        Make("Environment").Add<ExplicitEnvironmentCoordinator>("sceneBaseName", "Street", "qualitySettings", MatchScenes.QualitySettings());
    }

    // Item names in a sliding row, the selected one outlined (the difficulty table's cell).
    private static CustomizationItemTableController ItemTable(Transform parent)
    {
        GameObject cell = Make("Item Cell");
        cell.Add<DifficultyTableCellController>("label", Label("Label", cell.transform), "defaultColor", new Color(0.5f, 0.5f, 0.5f, 1f), "selectedColor", Color.white);
        EngineHost.MakePrefab(cell);
        GameObject table = Make("Items", parent);
        table.Add<UIGrid>("cellWidth", 200f);
        table.Add<MovementController>("toTransform", Make("ItemsTarget", parent).transform, "movementDurationBase", 0.3f);
        return table.Add<CustomizationItemTableController>("cellPrefab", cell.GetComponent<DifficultyTableCellController>(),
            "pageIndicator", MenuScenes.PageIndicator(parent));
    }

    // A column of colour swatches; each relays its click to CellWasTapped, the selected one shows its indicator.
    private static CustomizationColorTableController ColorTable(Transform parent)
    {
        GameObject cell = Make("Color Cell");
        cell.Add<CustomizationColorTableCell>("sprite", Sprite("Swatch", cell.transform, "Color Swatch"),
            "selectionIndicatorSprite", Sprite("Selection", cell.transform, "Color Selection"));
        cell.Add<UIAction>("targetGameObject", cell, "eventCategory", UIAction.UIEventCategory.Click, "messageName", "CellWasTapped");
        EngineHost.MakePrefab(cell);
        GameObject table = Make("Colors", parent);
        table.Add<UIGrid>("cellWidth", 60f, "cellHeight", 60f);
        return table.Add<CustomizationColorTableController>("cellPrefab", cell.GetComponent<CustomizationColorTableCell>(),
            "pageIndicator", MenuScenes.PageIndicator(parent), "centerOnSelectedCellDisabled", true,
            "backgroundSprite", Sprite("ColorBackground", parent));
    }

    // A player whose shirt and shorts render with the category materials the customization controller paints.
    private static GameObject Player(string name, Transform parent, float z = 0f)
    {
        GameObject player = Make(name, parent, 0f, 0f, z);
        Make("Torso", player.transform, 0f, 1.3f).Add<Renderer>("m_Material", EngineHost.Asset<Material>("Shirt"));
        Make("Hips", player.transform, 0f, 0.9f).Add<Renderer>("m_Material", EngineHost.Asset<Material>("Shorts"));
        return player;
    }

    private static CustomizationSceneCameraConfig View(string categoryName, GameObject position, Transform lookAt)
    {
        return Data<CustomizationSceneCameraConfig>("categoryName", categoryName, "cameraPositionTransform", position.transform,
            "cameraLookAtTransform", lookAt, "cameraLookAtOffset", new Vector3(0f, 0.1f, 0f));
    }
}
