/*
 * Base for the single skin object: subclasses move to the next palette, and SwitchColor then tells
 * every ISkinColorChanged listener about it.
 */
using UnityEngine;

public abstract class UiSkinSwitcher : SingletonMonoBehaviour<UiSkinSwitcher> {
    protected abstract void SwitchColorInternal();

    public void SwitchColor()
    {
        SwitchColorInternal();

        // Runs after the subclass has updated Settings, so listeners receive the new index.
        GameEventsDispatcher.Instance.Emit<ISkinColorChanged>(i =>
        {
            i.OnSkinColorChanged(Settings.Instance.ColorIndex);
        });
    }
}
