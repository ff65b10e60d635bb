/*
 * Plays the click sound each time the Button on this GameObject is clicked, using a listener added
 * at Awake.
 */
using S3;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
    void Awake()
    {
        var btn = GetComponent<Button>();
        btn.onClick.AddListener(this.OnClick);
    }

    void OnClick()
    {
        AudioManager.Instance.Play(AudioManager.SoundType.ButtonClick);
    }
}
