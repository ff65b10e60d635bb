using UnityEngine;

/// <summary>
/// Область занимаемая объектом в оконной части - очищенная от элементов интерфейса.
/// </summary>
/// <remarks>
/// Используется для ластроения костяшек внутри данной области.
/// </remarks>
public class TableLayoutPlayArea : MonoBehaviour
{
    private Canvas canvas;
    private Camera cam;

    private void Awake()
    {
        canvas = GetComponentInParent<Canvas>();
        // Camera.main is cached in Awake; a main camera set later is not picked up.
        cam = Camera.main;
    }

    /// <summary>
    /// Области отображения костяшек (без учета элементов интерфейса).
    /// </summary>
    /// <remarks>
    /// Размер прямоугольника приведен к доле от размера канваса, 
    /// центр прямоугольника - к доле от размера экрана (Screen.width, Screen.height), где левый нижний угол экрана имеет координаты (0,0).
    /// </remarks>
    public Rect GetPlayAreaViewport()
    {
        var canvasRect = (canvas.transform as RectTransform).rect;
        Vector2 canvasSize = canvasRect.size;

        Rect rect = (transform as RectTransform).rect; 
        Vector2 posScreen = RectTransformUtility.WorldToScreenPoint(cam, transform.position);
  
        return new Rect
        {
            size = new Vector2(rect.width / canvasSize.x , rect.height / canvasSize.y ),
            center = new Vector2(posScreen.x / Screen.width, posScreen.y / Screen.height)
        };
    }

    public Rect GetPlayAreaPixels()
    {
        var canvasRect = (canvas.transform as RectTransform).rect;
        Vector2 canvasSize = canvasRect.size;

        Rect rect = (transform as RectTransform).rect;
        Vector2 posScreen = RectTransformUtility.WorldToScreenPoint(cam, transform.position);

        // The same area in screen pixels, with the centre at the screen point of the transform.
        return new Rect
        {
            size = new Vector2(rect.width / canvasSize.x * Screen.width, rect.height / canvasSize.y * Screen.height),
            center = new Vector2(posScreen.x, posScreen.y)
        };
    }
}
