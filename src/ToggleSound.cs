/*
 * Plays the click sound on each pointer click on this object, as reported by the event system.
 */
using S3;
using UnityEngine;
using UnityEngine.EventSystems;

public class ToggleSound : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        AudioManager.Instance.Play(AudioManager.SoundType.ButtonClick);
    }
}
