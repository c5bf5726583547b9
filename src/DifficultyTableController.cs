/*
 * A table of difficulty names read from GameplayConfig, kept in step every frame with the
 * difficulty index stored in GameplayOptions. Beside the cells it holds a list of sprites, one per
 * difficulty index, whose alpha shows only the selected one. When the grid starts sliding, the
 * newly selected sprite's tweener plays forward from transparent and the previous one's plays in
 * reverse from opaque.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class DifficultyTableController : UITableController<DifficultyTableCellController> {

    // Members
    [SerializeField]
    private List<UISprite> difficultySprites;

    private List<UISprite> DifficultySprites
    {
        get
        {
            return difficultySprites;
        }
    }

    public override int NumberOfCells
    {
        get
        {
            return GameplayConfig.SharedConfig.DifficultyConfigs.Count;
        }
    }

    public override void Update()
    {
        // Read before base.Update so the grid centering uses the current option; since it is
        // assigned each frame, the setter's cell update and event also run each frame.
        SelectedIndex = GameplayOptions.SharedOptions.SelectedDifficultyIndex;
        base.Update();
    }


    public override void SetupCell(DifficultyTableCellController cellController, int index)
    {
        GameplayConfig sharedConfig = GameplayConfig.SharedConfig;
        GameplayDifficultyConfig difficultyConfig = sharedConfig.GetDifficultyConfig(index);

        cellController.Label.text = difficultyConfig.DifficultyName;
        cellController.transform.localScale = CellPrefab.transform.localScale;
    }

    public override void UpdateSelectedCell(DifficultyTableCellController cellController, int index, bool selected)
    {
        cellController.Selected = selected;

        // Only alpha differs: opaque white for the selected index, fully transparent otherwise.
        Color color = selected ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.0f);
        SetDifficultySpriteColor(index, color);
    }

    private void SetDifficultySpriteColor(int difficultySpriteIndex, Color color)
    {
        // Indexes outside the sprite list, e.g. more difficulties than sprites, are ignored.
        if (DifficultySprites == null || difficultySpriteIndex < 0 || difficultySpriteIndex >= DifficultySprites.Count)
        {
            return;
        }

        var sprite = DifficultySprites[difficultySpriteIndex];
        sprite.color = color;
    }

    public override void GridBeganMoving()
    {
        // Each sprite is set to its starting alpha before its tweener plays, forward for the new
        // selection and in reverse for the previous one.
        PlayDifficultySpriteTweener(SelectedIndex, new Color(1.0f, 1.0f, 1.0f, 0.0f), true);
        PlayDifficultySpriteTweener(PreviousSelectedIndex, new Color(1.0f, 1.0f, 1.0f, 1.0f), false);
    }

    private void PlayDifficultySpriteTweener(int difficultySpriteIndex, Color color, bool forward)
    {
        if (DifficultySprites == null || difficultySpriteIndex < 0 || difficultySpriteIndex >= DifficultySprites.Count)
        {
            return;
        }

        SetDifficultySpriteColor(difficultySpriteIndex, color);

        var sprite = DifficultySprites[difficultySpriteIndex];
        PlayTweener(sprite.GetComponent<UITweener>(), forward);
    }

    /// <summary>
    /// Sprites with no UITweener component are skipped.
    /// </summary>
    private void PlayTweener(UITweener tweener, bool forward)
    {
        if (tweener == null)
        {
            return;
        }

        tweener.Play(forward);
    }
}
