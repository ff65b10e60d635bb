using DominoLogic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Таблица зона в которую необходимо положить тайл - из руки игрока.
/// Основная игровая зона таблицы в которой отображаются как выложенные тайлы так и плейсхолдеры.
/// </summary>
public class TableFieldTriggerArea : MonoBehaviour, IDropHandler, IPointerDownHandler
{
    public TablePlaceholders Placeholders;
    public TableFieldOldInput OldInput;
    
    #region Unity Event System callbacks

    /// <summary>
    /// Drop and tap go to the hint placeholders or to the nearest-tail input, depending on the
    /// platform config flag.
    /// </summary>
    void IDropHandler.OnDrop(PointerEventData eventData)
    {
        if (IsNewHintSystem())
        {
            Placeholders.MaybeDropTile(eventData);
        }
        else
        {
            OldInput.MaybeDropTile(eventData);
        }
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (IsNewHintSystem())
        {
            Placeholders.MaybeClickToPlayTile(eventData);
        }
        else
        {
            OldInput.MaybeClickToPlayTile(eventData);
        }
    }

    #endregion
    
    private bool IsNewHintSystem()
    {
        return SingletonMonoBehaviour<GameData>.Instance.Config.GetPlatformConfig().IsNewHintSystem;
    }
}
